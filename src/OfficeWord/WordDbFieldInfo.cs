using Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.OfficeWord
{
    /// <summary>
    /// The kinds of database field markers.
    /// </summary>
    public enum WordDbFieldType
    {
        Attachment,
        Case,
        DataSource,
        Default,
        Else,
        EndIf,
        EndSelect,
        If,
        Select,
        Signature,
        SmartPart,
        Text,
        Translation
    }

    /// <summary>
    /// One marker of a multi-field block (IF, ELSE, CASE...) to insert, and the field once inserted.
    /// </summary>
    public class WordDbFieldInfo
    {
        public WordDbFieldInfo(string condition, string displayText, WordDbFieldType type)
        {
            Condition = condition;
            DisplayText = displayText;
            Type = type;
        }

        public string Condition { get; }

        public string DisplayText { get; }

        public Field Field { get; set; }

        /// <summary>
        /// False leaves the marker out of the block.
        /// </summary>
        public bool Include { get; set; } = true;

        public string InsertAfter { get; set; }

        public string InsertBefore { get; set; }

        public WordDbFieldType Type { get; }
    }

    /// <summary>
    /// A CASE of a SELECT block.
    /// </summary>
    public class WordDbSelectCondition
    {
        public WordDbSelectCondition(string condition, string displayName)
        {
            Condition = condition;
            DisplayName = displayName;
        }

        public string Condition { get; }

        public string DisplayName { get; }
    }
}
