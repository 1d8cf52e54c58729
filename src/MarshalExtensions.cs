using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    public static class MarshalExtensions
    {
        #region Methods

        /// <summary>
        /// A null object, or one that is no COM object, returns 0 instead of throwing. Otherwise it
        /// returns the remaining reference count from ReleaseComObject.
        /// </summary>
        public static int TryReleaseComObject(this object obj)
        {
            if (obj == null || !Marshal.IsComObject(obj))
            {
                return 0;
            }

            return Marshal.ReleaseComObject(obj);
        }

        #endregion Methods
    }
}
