using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using galvato.MicrosoftOfficeAddin.DocumentBuilderApi;
using galvato.MicrosoftOfficeAddin.OfficeShared;
using Microsoft.Office.Core;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Base of the host dispatchers: the layer over one Office application through which the add-in
    /// reads and changes documents, and which runs the client commands of a server transaction.
    /// </summary>
    public abstract class OfficeDispatcher
    {
        /// <summary>
        /// Custom document properties whose names start with this prefix hold the document's
        /// sensitivity label.
        /// </summary>
        private const string SensitivityLabelPrefix = "MSIP_Label_";

        protected readonly OfficeAddin _officeAddin;

        /// <summary>
        /// Passed by reference for optional interop arguments that are left out.
        /// </summary>
        protected object DefaultValue = Type.Missing;

        protected object ParamFalse = false;

        protected object ParamTrue = true;

        protected OfficeDispatcher(OfficeAddin officeAddin)
        {
            _officeAddin = officeAddin;
        }

        #region Properties

        public abstract dynamic ApplicationAsDynamic { get; }

        /// <summary>
        /// Set when a server transaction handed client commands to this dispatcher; callers reset
        /// it before a transaction and read it afterwards.
        /// </summary>
        public bool HasReceivedCommands { get; set; }

        /// <summary>
        /// The host's major version, e.g. 16 for Office 2016 and later.
        /// </summary>
        public OfficeVersion OfficeVersion
        {
            get { return (OfficeVersion)_officeAddin.AddinModule.HostMajorVersion; }
        }

        /// <summary>
        /// The host's protected view window, or null when there is none or the host has no
        /// protected view.
        /// </summary>
        protected dynamic ActiveProtectedViewWindow
        {
            get
            {
                try
                {
                    return ApplicationAsDynamic.ActiveProtectedViewWindow;
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion Properties

        #region Host members

        public abstract bool ActivateDocumentByProperty(string name, string value);

        public virtual void BeginWork()
        {
        }

        public virtual void CleanDynamicToolbarAddinList()
        {
        }

        public abstract void CreateDefaultDocument();

        public abstract void DefaultView();

        public virtual void EndWork()
        {
        }

        public abstract DocumentProperties GetActiveCustomDocumentProperties();

        public abstract object GetActiveTaskPaneHost();

        public abstract DocumentProperties GetBuiltInDocumentProperties();

        public abstract CommandBars GetCommandBars();

        public abstract MetaProperties GetContentTypeProperties();

        public abstract DocumentProperties GetCustomDocumentProperties();

        public virtual string GetCustomXmlPartById(string id)
        {
            return string.Empty;
        }

        public abstract string GetDocumentFileName();

        public abstract string GetDocumentName();

        public virtual string GetDynamicToolbarLoadedAddins()
        {
            return string.Empty;
        }

        public abstract byte[] GetSelection();

        public abstract bool HasActiveDocument();

        public abstract bool HasActiveWindow();

        public abstract bool HasMetaInformation(string name);

        public abstract bool IsProtectedDocument(bool checkSelection);

        public abstract bool IsReadOnlyDocument();

        public abstract string[] LoadAddins(string[] addins);

        public abstract void New();

        public abstract void New(string fileName);

        public abstract void New(FileInformation file);

        public abstract void OpenDocument(FileInformation file);

        public abstract void Quit();

        public abstract string ReadMetaInformation(string name);

        /// <summary>
        /// Tells the hosts whether the macro may run: only a named macro does. The hosts run it
        /// and return its result.
        /// </summary>
        public virtual object RunMacro(string macroName, params object[] args)
        {
            return !string.IsNullOrEmpty(macroName);
        }

        public abstract bool Save();

        public virtual string SelectedText()
        {
            return string.Empty;
        }

        public abstract void SetOutputLanguage(string culture);

        public abstract void SetWorkDocument();

        public abstract string[] UnloadAddins(string[] addins);

        public virtual void WriteCustomXmlPart(string xml, string propertyName)
        {
        }

        /// <summary>
        /// The hosts store the value in the document and then call this, which logs the write.
        /// </summary>
        public virtual void WriteMetaInformation(string name, string value)
        {
            OfficeAddinLogger.Logger.Debug("WriteMetaInformation '{Name}' ({Length} characters)", name, value?.Length ?? 0);
        }

        internal abstract object GetActiveDocument();

        internal abstract LanguageSettings GetHostLanguageSettings();

        internal abstract dynamic GetTheme();

        internal abstract dynamic GetWorkDocument();

        internal abstract void SetWorkDocument(object document);

        /// <summary>
        /// The handler that inserts a text field at the current position; null for hosts without
        /// text fields.
        /// </summary>
        protected virtual TextFieldHandler CreateTextFieldHandler()
        {
            return null;
        }

        /// <summary>
        /// The replacer that fills text fields with the variables; null for hosts without text
        /// fields.
        /// </summary>
        protected virtual TextFieldReplacer CreateTextFieldReplacer(IReadOnlyDictionary<string, string> variables)
        {
            return null;
        }

        #endregion Host members

        #region Methods

        /// <summary>
        /// Gives focus to the window, e.g. the document window whose handle the task pane sent.
        /// </summary>
        public static void FocusContentArea(IntPtr windowHandle)
        {
            if (windowHandle != IntPtr.Zero)
            {
                SetFocus(windowHandle);
            }
        }

        public MsoTriState BoolToOfficeBool(bool value)
        {
            return value ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        }

        /// <summary>
        /// Office writes true as -1 in its integer flags.
        /// </summary>
        public int BoolToOfficeInt(bool value)
        {
            return value ? -1 : 0;
        }

        public MsoTriState ToggleOfficeBool(MsoTriState value)
        {
            return value == MsoTriState.msoTrue ? MsoTriState.msoFalse : MsoTriState.msoTrue;
        }

        /// <summary>
        /// Creates a replacer for the variables of the active document's meta information.
        /// </summary>
        public TextFieldReplacer CreateTextFieldReplacer()
        {
            return CreateTextFieldReplacer(_officeAddin.DynamicToolbar.HostStateInfo.GetVariables());
        }

        /// <summary>
        /// Runs the client commands of a server transaction. Each command names a public method of
        /// this dispatcher; its arguments are converted to that method's parameter types, and
        /// parameters left out take their default value. Of several overloads that accept the
        /// arguments, the one that takes most of them as they are is used.
        /// </summary>
        public void ExecuteCommands(ClientCommands commands)
        {
            if (commands?.Commands == null || commands.Commands.Length == 0)
            {
                return;
            }

            HasReceivedCommands = true;

            foreach (var command in commands.Commands)
            {
                var arguments = command.Arguments ?? new object[0];
                object[] values = null;
                var bestScore = -1;
                MethodInfo method = null;

                foreach (var candidate in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (string.Equals(candidate.Name, command.Name, StringComparison.OrdinalIgnoreCase) &&
                        TryConvertArguments(candidate.GetParameters(), arguments, out var candidateValues, out var score) &&
                        score > bestScore)
                    {
                        method = candidate;
                        values = candidateValues;
                        bestScore = score;
                    }
                }

                if (method == null)
                {
                    throw new MissingMethodException(GetType().Name, command.Name);
                }

                OfficeAddinLogger.Logger.Information("ExecuteCommand '{Command}'", method.Name);

                try
                {
                    method.Invoke(this, values);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }

        public void ExecuteMso(string idMso)
        {
            GetCommandBars()?.ExecuteMso(idMso);
        }

        /// <summary>
        /// Files in the folder that the host loads as add-ins.
        /// </summary>
        public IEnumerable<string> GetAddinFiles(string path, bool includeSubfolders)
        {
            var extensions = GetSupportedAddinExtensions(true);

            return Directory.GetFiles(path, "*", includeSubfolders ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly)
                .Where(file => extensions.Contains(Path.GetExtension(file).ToLowerInvariant()));
        }

        public dynamic GetCustomDocumentProperty(string name)
        {
            return GetCustomDocumentProperty(name, GetCustomDocumentProperties());
        }

        /// <summary>
        /// The value of the named property in the properties collection, or null when it has no
        /// such property or its value cannot be read.
        /// </summary>
        public dynamic GetCustomDocumentProperty(string name, object properties)
        {
            try
            {
                return FindDocumentProperty(properties, name)?.Value;
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// A built-in document property, or else a custom one, with that name.
        /// </summary>
        public object GetDocumentProperty(string name)
        {
            return GetCustomDocumentProperty(name, GetBuiltInDocumentProperties()) ?? GetCustomDocumentProperty(name);
        }

        public CultureInfo GetHostUICulture()
        {
            return new CultureInfo(GetHostLanguageSettings()[MsoAppLanguageID.msoLanguageIDUI]);
        }

        /// <summary>
        /// File extensions, in lower case, of the add-ins the host loads.
        /// </summary>
        public IEnumerable<string> GetSupportedAddinExtensions(bool includeDot)
        {
            var extensions = GetHostExtensions(new[] { ".dot", ".dotm" }, new[] { ".xla", ".xlam" }, new[] { ".ppa", ".ppam" });

            return includeDot ? extensions : extensions.Select(extension => extension.Substring(1)).ToArray();
        }

        /// <summary>
        /// File extensions, in lower case and with the dot, of the templates the host creates
        /// documents from.
        /// </summary>
        public IEnumerable<string> GetSupportedTemplateExtensions()
        {
            return GetHostExtensions(new[] { ".dot", ".dotx", ".dotm" }, new[] { ".xlt", ".xltx", ".xltm" }, new[] { ".pot", ".potx", ".potm" });
        }

        public bool HasActiveProtectedViewWindow()
        {
            return ActiveProtectedViewWindow != null;
        }

        /// <summary>
        /// Inserts the text field at the current position; false when the host has no text fields
        /// or nothing was inserted.
        /// </summary>
        public bool InsertTextField(string fieldName)
        {
            return CreateTextFieldHandler()?.InsertField(fieldName) == true;
        }

        /// <summary>
        /// With orLater the host version must be at least the given one, otherwise exactly that.
        /// </summary>
        public bool IsOfficeVersion(OfficeVersion version, bool orLater = false)
        {
            return orLater ? OfficeVersion >= version : OfficeVersion == version;
        }

        /// <summary>
        /// A work document opened read-only from a web location, which cannot be written back.
        /// </summary>
        public bool IsReadOnlyServerDocument()
        {
            return IsReadOnlyDocument() && Uri.TryCreate(GetDocumentFileName(), UriKind.Absolute, out var uri) && !uri.IsFile;
        }

        /// <summary>
        /// True when the object is a document of this host that can become the work document; the
        /// work document is left as it was.
        /// </summary>
        public bool IsValidDocumentObject(object document)
        {
            if (document == null)
            {
                return false;
            }

            object workDocument = GetWorkDocument();
            try
            {
                SetWorkDocument(document);
                return ReferenceEquals((object)GetWorkDocument(), document);
            }
            finally
            {
                SetWorkDocument(workDocument);
            }
        }

        /// <summary>
        /// Writes the custom document property; a null value removes it.
        /// </summary>
        public void SetCustomDocumentProperty(string name, object value)
        {
            var properties = GetCustomDocumentProperties();
            if (properties == null)
            {
                return;
            }

            var property = FindDocumentProperty(properties, name);
            if (value == null)
            {
                property?.Delete();
            }
            else if (property == null)
            {
                properties.Add(name, false, GetDocumentPropertyType(value), value, Type.Missing);
            }
            else
            {
                property.Value = value;
            }
        }

        /// <summary>
        /// Writes the built-in document property with that name, or else a custom one.
        /// </summary>
        public void SetDocumentProperty(string name, string value)
        {
            var property = FindDocumentProperty(GetBuiltInDocumentProperties(), name);
            if (property != null)
            {
                property.Value = value;
            }
            else
            {
                SetCustomDocumentProperty(name, value);
            }
        }

        /// <summary>
        /// Copies of the sensitivity label properties, to put back after the document's properties
        /// are removed.
        /// </summary>
        internal DocumentPropertyInfo[] GetSensitivityLabelCustomDocumentProperties(DocumentProperties properties)
        {
            return properties.OfType<DocumentProperty>()
                .Where(property => property.Name.StartsWith(SensitivityLabelPrefix, StringComparison.OrdinalIgnoreCase))
                .Select(DocumentPropertyInfo.FromDocumentProperty)
                .ToArray();
        }

        internal void SetSensitivityLabelCustomDocumentProperties(DocumentProperties properties, DocumentPropertyInfo[] labelProperties)
        {
            foreach (var info in labelProperties)
            {
                var property = FindDocumentProperty(properties, info.Name);
                if (property != null)
                {
                    property.Value = info.Value;
                }
                else
                {
                    properties.Add(info.Name, info.LinkToContent, info.Type, info.Value, info.LinkSource ?? (object)Type.Missing);
                }
            }
        }

        private static DocumentProperty FindDocumentProperty(object properties, string name)
        {
            return (properties as IEnumerable)?.OfType<DocumentProperty>()
                .FirstOrDefault(property => string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static MsoDocProperties GetDocumentPropertyType(object value)
        {
            switch (value)
            {
                case bool _:
                    return MsoDocProperties.msoPropertyTypeBoolean;
                case DateTime _:
                    return MsoDocProperties.msoPropertyTypeDate;
                case short _:
                case int _:
                case long _:
                    return MsoDocProperties.msoPropertyTypeNumber;
                case float _:
                case double _:
                case decimal _:
                    return MsoDocProperties.msoPropertyTypeFloat;
                default:
                    return MsoDocProperties.msoPropertyTypeString;
            }
        }

        private string[] GetHostExtensions(string[] word, string[] excel, string[] powerPoint)
        {
            if (_officeAddin.IsWord)
            {
                return word;
            }

            if (_officeAddin.IsExcel)
            {
                return excel;
            }

            return _officeAddin.IsPowerPoint ? powerPoint : new string[0];
        }

        /// <summary>
        /// Converts the arguments to the parameter types; missing trailing arguments take the
        /// parameter's default. The score counts the arguments that needed no conversion.
        /// </summary>
        private static bool TryConvertArguments(ParameterInfo[] parameters, object[] arguments, out object[] values, out int score)
        {
            values = new object[parameters.Length];
            score = 0;

            if (arguments.Length > parameters.Length)
            {
                return false;
            }

            for (var i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;

                if (i >= arguments.Length)
                {
                    var defaultValue = parameters[i].GetCustomAttribute<DefaultValueAttribute>();
                    if (defaultValue != null)
                    {
                        values[i] = defaultValue.Value;
                    }
                    else if (parameters[i].HasDefaultValue)
                    {
                        values[i] = parameters[i].DefaultValue;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (arguments[i] == null || type.IsInstanceOfType(arguments[i]))
                {
                    if (arguments[i] == null && type.IsValueType)
                    {
                        return false;
                    }

                    values[i] = arguments[i];
                    score++;
                }
                else if (!TryConvertArgument(arguments[i], type, out values[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool TryConvertArgument(object argument, Type type, out object value)
        {
            value = null;
            try
            {
                if (type.IsArray && argument is Array array)
                {
                    var elements = Array.CreateInstance(type.GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        if (!TryConvertArgument(array.GetValue(i), type.GetElementType(), out var element))
                        {
                            return false;
                        }

                        elements.SetValue(element, i);
                    }

                    value = elements;
                }
                else if (type.IsEnum)
                {
                    value = argument is string name
                        ? Enum.Parse(type, name, true)
                        : Enum.ToObject(type, Convert.ChangeType(argument, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
                }
                else if (argument == null || type.IsInstanceOfType(argument))
                {
                    value = argument;
                }
                else
                {
                    value = Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
                }

                return true;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return false;
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        #endregion Methods
    }
}
