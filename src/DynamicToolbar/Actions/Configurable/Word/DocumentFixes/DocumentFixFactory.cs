/*
 * Builds Word document fixes from XML elements by matching each element's name to a fix class. On
 * first use, it scans the executing assembly for concrete classes that implement IDocumentFix. It
 * keys them by class name without a trailing "Fix", ignoring case. Create instantiates the
 * matching type and configures it from the element, using the toolbar's active culture.
 */
namespace galvato.MicrosoftOfficeAddin.DynamicToolbar.Actions.Configurable.Word.DocumentFixes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using MicrosoftOfficeAddin.Extensions;

    public static class DocumentFixFactory
    {
        /// <summary>
        /// Built once, when the class is first used. Two fix classes whose names reduce to the same
        /// key make ToDictionary throw at that point.
        /// </summary>
        private static readonly Dictionary<string, Type> _fixTypes = ScanForFixes();

        public static IDocumentFix Create(XmlElement element)
        {
            // For example, an element named "deletestyle" finds DeleteStyleFix. An unknown element
            // name returns null.
            if (_fixTypes.TryGetValue(element.Name, out var type))
            {
                // Activator.CreateInstance needs a public parameterless constructor on the fix
                // class.
                var fix = Activator.CreateInstance(type) as IDocumentFix;
                var load = new XmlSettingsReader(element, OfficeAddin.Instance.DynamicToolbar.ActiveCulture);
                fix.Configure(load);
                return fix;
            }
            return null;
        }

        private static Dictionary<string, Type> ScanForFixes()
        {
            var baseInterfaceType = typeof(IDocumentFix);
            return Assembly.GetExecutingAssembly().GetLoadableTypes()
                .Where(t => t.IsClass && !t.IsAbstract && baseInterfaceType.IsAssignableFrom(t))
                .ToDictionary(t => GetFixName(t), t => t, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Strips Fix from the end of the class name and uses it to retrieve the document fix.
        /// </summary>
        internal static string GetFixName(Type type)
        {
            var name = type.Name;
            // The comparison is ordinal, so the suffix must be exactly "Fix".
            // ReplaceLinkedListStylesFix gives "ReplaceLinkedListStyles", and a class without the
            // suffix keeps its whole name.
            if (name.EndsWith("Fix", StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - 3);
            }
            return name;
        }
    }
}
