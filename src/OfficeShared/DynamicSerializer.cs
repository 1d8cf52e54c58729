using System.Web.Script.Serialization;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
    /// <summary>
    /// Reads and writes the JSON that describes dynamic content.
    /// </summary>
    public static class DynamicSerializer
    {
        public static T DeserializeObject<T>(string data)
        {
            return new JavaScriptSerializer().Deserialize<T>(data);
        }

        public static string SerializeObject(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }
    }
}
