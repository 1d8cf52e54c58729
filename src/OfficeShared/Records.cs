// The toolbar's data-type and attribute files import this namespace; none of them uses a type from it.
namespace galvato.MicrosoftOfficeAddin.OfficeShared.Records
{
}
