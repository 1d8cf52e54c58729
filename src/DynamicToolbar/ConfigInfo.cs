/*
 * Holds the identity of a configuration: a project name, a major and minor version, a culture and
 * two hash strings, all set through the constructor. Culture reads as "auto" whenever it was given
 * null or empty text, and RoleBasedHash is the only value that stays publicly writable afterwards.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
    internal class ConfigInfo
    {
        private string _culture;

        /// <summary>
        /// Passes nulls and zero versions, so a default instance reports Culture as "auto".
        /// </summary>
        public ConfigInfo() : this(null, 0, 0, null, null, null)
        {
        }

        public ConfigInfo(string projectName, int majorVersion, int minorVersion, string culture, string hash, string roleBasedHash)
        {
            Culture = culture;
            Hash = hash;
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            ProjectName = projectName;
            RoleBasedHash = roleBasedHash;
        }

        public string Culture
        {
            get
            {
                if (string.IsNullOrEmpty(_culture))
                {
                    return "auto";
                }

                return _culture;
            }
            private set => _culture = value;
        }

        public string Hash { get; private set; }

        public int MajorVersion { get; private set; }

        public int MinorVersion { get; private set; }

        public string ProjectName { get; private set; }

        public string RoleBasedHash { get; set; }
    }
}
