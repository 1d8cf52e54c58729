using System;
using System.Reflection;

namespace galvaTo
{
    public static class AssemblyFileInfo
    {
        public static string GetCopyright(Assembly assembly)
        {
            var attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false) as AssemblyCopyrightAttribute[];
            return attributes?.Length == 1 ? attributes[0].Copyright : $"Copyright © {DateTime.Now.Year} Sample Software Ltd.";
        }

        public static string GetVersion(Assembly assembly)
        {
            var attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false) as AssemblyFileVersionAttribute[];
            // Without exactly one file-version attribute, the assembly name's version is used
            // instead, such as 1.2.0.0.
            return attributes?.Length == 1 ? attributes[0].Version : assembly.GetName().Version.ToString();
        }
    }
}
