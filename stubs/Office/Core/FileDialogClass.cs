// Stand-in for Office's shared library (Microsoft.Office.Core): the host's file dialogs.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// A file dialog that nobody answers: Show records the call in the host's list and returns 0
    /// (cancelled), leaving SelectedItems empty.
    /// </summary>
    public class FileDialogClass : FileDialog
    {
        private readonly IList<string> _recorded;
        private readonly MsoFileDialogType _type;

        public FileDialogClass(MsoFileDialogType type, IList<string> recorded)
        {
            _type = type;
            _recorded = recorded;
            Filters = new FileDialogFiltersClass(type == MsoFileDialogType.msoFileDialogFolderPicker ? new string[0] : new[] { "*.*" });
        }

        public FileDialogFilters Filters { get; }
        public int FilterIndex { get; set; } = 1;
        public string InitialFileName { get; set; } = string.Empty;
        public FileDialogSelectedItems SelectedItems { get; } = new FileDialogSelectedItemsClass();

        /// <summary>
        /// The dialog's kind.
        /// </summary>
        public string Item => _type.ToString();

        /// <summary>
        /// Office shows the dialog and returns -1 when the user presses the action button; this
        /// stub shows nothing and returns 0 on every call, as for a cancel, after recording the
        /// dialog's type and InitialFileName.
        /// </summary>
        public int Show()
        {
            _recorded.Add("FileDialog.Show " + _type + " " + InitialFileName);
            return 0;
        }
    }

    /// <summary>
    /// One dialog per type, created when first asked for.
    /// </summary>
    public class FileDialogsClass : FileDialogs
    {
        private readonly IList<string> _recorded;
        private readonly Dictionary<MsoFileDialogType, FileDialog> _dialogs = new Dictionary<MsoFileDialogType, FileDialog>();

        public FileDialogsClass(IList<string> recorded)
        {
            _recorded = recorded;
        }

        public FileDialog this[MsoFileDialogType Type]
        {
            get
            {
                if (!_dialogs.TryGetValue(Type, out var dialog))
                {
                    dialog = _dialogs[Type] = new FileDialogClass(Type, _recorded);
                }
                return dialog;
            }
        }
    }

    public class FileDialogFiltersClass : FileDialogFilters
    {
        private readonly List<FileDialogFilter> _filters = new List<FileDialogFilter>();

        public FileDialogFiltersClass(IEnumerable<string> extensions)
        {
            foreach (var extension in extensions)
            {
                _filters.Add(new FileDialogFilterClass(extension));
            }
        }

        public int Count => _filters.Count;

        public FileDialogFilter Item(int Index)
        {
            return _filters[Index - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _filters.GetEnumerator();
        }
    }

    public class FileDialogFilterClass : FileDialogFilter
    {
        public FileDialogFilterClass(string extensions)
        {
            Extensions = extensions;
        }

        public string Extensions { get; }
    }

    public class FileDialogSelectedItemsClass : List<string>, FileDialogSelectedItems
    {
    }
}
