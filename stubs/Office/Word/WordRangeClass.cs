// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): ranges, Start/End positions over a story's text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public class RangeClass : Range, RangeInformation
    {
        private Span _span;

        internal RangeClass(Story story, int start, int end)
        {
            _span = new Span(SpanKind.Range, this, 0, 0);
            story.Attach(_span);
            SetRange(start, end);
        }

        internal Story Story => _span.Story;
        internal DocumentClass Doc => Story.Document;

        public Bookmarks Bookmarks => new BookmarksClass(Doc, this);
        public Cells Cells => new CellsClass(TablesIn().SelectMany(t => t.CellSpans().Where(c => Touches(Tuple.Create(c.Item1, c.Item2 + 1))).Select(t.Cell)).ToList());
        public Characters Characters => new CharactersClass(this);
        public Document Document => Doc;
        public Range Duplicate => new RangeClass(Story, Start, End);
        public Fields Fields => new FieldsClass(Doc, this);
        public Find Find => new FindClass(this);
        /// <summary>
        /// Built from the style found at Start alone, so direct character formatting and any change
        /// of style later in the range go unseen, unlike Word, whose Range.Font reflects the whole
        /// range's formatting.
        /// </summary>
        public Font Font => new FontClass(Story.PropsAt(Start).Style ?? Doc.StyleList.Normal);
        public RangeInformation Information => this;
        public InlineShapes InlineShapes => new InlineShapesClass(this);
        public ListFormat ListFormat => new ListFormatClass(this);
        public ListParagraphs ListParagraphs => new ParagraphsClass(ParagraphSpans().Where(p => Story.PropsAt(p.Item2 - 1).List != null).Select(p => new ParagraphClass(Story, p.Item1, p.Item2)).ToList());
        public ParagraphFormat ParagraphFormat => new ParagraphFormatClass();
        public Paragraphs Paragraphs => new ParagraphsClass(ParagraphSpans().Select(p => new ParagraphClass(Story, p.Item1, p.Item2)).ToList());
        public Rows Rows => new RowsClass(TablesIn().FirstOrDefault(), this);
        public Sections Sections => new SectionsClass(Doc, SectionsIn());
        public PageSetup PageSetup => SectionsIn().First().PageSetup;
        public WdStoryType StoryType => Story.Type;
        public Tables Tables => new TablesClass(TablesIn().ToList());

        public int Start
        {
            get { return _span.Start; }
            set { SetRange(value, Math.Max(value, End)); }
        }

        public int End
        {
            get { return _span.End; }
            set { SetRange(Math.Min(value, Start), value); }
        }

        /// <summary>
        /// The text as shown: field codes are left out unless the window shows them.
        /// </summary>
        public string Text
        {
            get { return Doc.DisplayText(Story, Start, End); }
            set
            {
                Story.Delete(Start, End);
                var position = Story.Insert(Start, value ?? string.Empty);
                SetRange(position, position + (value ?? string.Empty).Length);
            }
        }

        public Range FormattedText
        {
            get { return Duplicate; }
            set
            {
                var source = (RangeClass)value;
                var fragment = source.Story.Extract(source.Start, source.End);
                Story.Delete(Start, End);
                var position = Story.Insert(Start, fragment);
                SetRange(position, position + fragment.Text.Length);
            }
        }

        public Range NextStoryRange
        {
            get
            {
                var stories = Doc.StoriesOfType(Story.Type).ToList();
                var index = stories.IndexOf(Story);
                return index >= 0 && index + 1 < stories.Count ? stories[index + 1].WholeRange() : null;
            }
        }

        public ContentControl ParentContentControl => Story.SpansOf(SpanKind.Control).Where(s => s.Start <= Start && End <= s.End).Select(s => (ContentControl)s.Owner).LastOrDefault();

        public string WordOpenXML => WordDocumentFile.Write(Doc, Story.Extract(Start, End));

        public dynamic this[WdInformation Type]
        {
            get
            {
                if (Type == WdInformation.wdWithInTable)
                {
                    return TablesIn().Any(t => t.Span.Start <= Start && End <= t.Span.End && Start < t.Span.End);
                }
                // Any other kind of information throws in this stub, unlike Word, which answers
                // every WdInformation value for a range.
                throw new COMException("The stand-in does not know the information " + Type + ".");
            }
        }

        public void SetRange(int Start, int End)
        {
            Start = Math.Max(0, Math.Min(Start, Story.Length));
            End = Math.Max(Start, Math.Min(End, Story.Length));
            _span.Start = Start;
            _span.End = End;
        }

        public void Collapse(ref object Direction)
        {
            var toEnd = IsGiven(Direction) && Convert.ToInt32(Direction) == (int)WdCollapseDirection.wdCollapseEnd;
            // Collapsing a range that ends after the story's last paragraph mark puts it before that mark.
            var position = toEnd ? (End == Story.Length && End > Start ? Story.InsertionPoint(End) : End) : Start;
            SetRange(position, position);
        }

        public void Collapse(object Direction)
        {
            Collapse(ref Direction);
        }

        public void Copy()
        {
            Doc.App.Clipboard.Copy(Doc, Story.Extract(Start, End), Text);
        }

        public void Paste()
        {
            var fragment = Doc.App.Clipboard.Read(Doc, false);
            if (fragment != null)
            {
                Replace(fragment);
            }
        }

        /// <summary>
        /// Deletes the range's text or, collapsed, Count units after (negative: before) it.
        /// </summary>
        public int Delete(ref object Unit, ref object Count)
        {
            var count = IsGiven(Count) ? Convert.ToInt32(Count) : 1;
            if (Start == End)
            {
                var unit = IsGiven(Unit) ? Convert.ToInt32(Unit) : (int)WdUnits.wdCharacter;
                var other = Move(Start, unit, count, out var moved);
                Story.Delete(Math.Min(Start, other), Math.Max(Start, other));
                return moved;
            }
            Story.Delete(Start, End);
            return 1;
        }

        public int Delete()
        {
            object missing = Missing.Value;
            return Delete(ref missing, ref missing);
        }

        public object get_Style()
        {
            var styles = ParagraphSpans().Select(p => Doc.StyleOf(Story.PropsAt(p.Item2 - 1))).Distinct().ToList();
            return styles.Count == 1 ? styles[0] : null;
        }

        public void set_Style(ref object prop)
        {
            var style = prop as StyleClass ?? (StyleClass)Doc.StyleList[prop];
            foreach (var paragraph in ParagraphSpans())
            {
                Story.SetProps(paragraph.Item1, paragraph.Item2, p => new ParaProps(style, p.List, p.Restart));
            }
        }

        public bool InRange(Range Range)
        {
            var other = (RangeClass)Range;
            return other.Story == Story && other.Start <= Start && End <= other.End;
        }

        public void InsertAfter(string Text)
        {
            var position = Story.Insert(End, Text);
            SetRange(Math.Min(Start, position), position + Text.Length);
        }

        public void InsertBefore(string Text)
        {
            var position = Story.Insert(Start, Text);
            SetRange(position, End);
        }

        /// <summary>
        /// Replaces the range by a paragraph mark, which the range then holds.
        /// </summary>
        public void InsertParagraph()
        {
            Text = "\r";
        }

        /// <summary>
        /// Replaces the range by a section break and collapses after it.
        /// </summary>
        public void InsertBreak(ref object Type)
        {
            // Type is ignored: a section mark is always inserted, unlike Word, which inserts the
            // kind of break given and makes a page break when none is given.
            Story.Delete(Start, End);
            var position = Story.Insert(Start, Story.SectionMark.ToString());
            SetRange(position + 1, position + 1);
        }

        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            // Range, ConfirmConversions, Link and Attachment are ignored, so the file's whole body
            // is always inserted, unlike Word, which can insert just a named part of the file or a
            // link to it.
            Replace(WordDocumentFile.ReadBody(Doc.App, FileName));
        }

        public void InsertFile(string FileName)
        {
            object missing = Missing.Value;
            InsertFile(FileName, ref missing, ref missing, ref missing, ref missing);
        }

        /// <summary>
        /// InsertFile as a late-bound caller names its optional Attachment argument.
        /// </summary>
        public void InsertFile(string FileName, bool Attachment)
        {
            object missing = Missing.Value;
            object attachment = Attachment;
            InsertFile(FileName, ref missing, ref missing, ref missing, ref attachment);
        }

        public void InsertXML(string XML, ref object Transform)
        {
            // Transform is ignored here, unlike Word, which applies the given XSL transform before
            // inserting.
            Replace(WordDocumentFile.ReadBody(Doc.App, XML, true));
        }

        /// <summary>
        /// InsertXML as a script spells it: late-bound names are not case-sensitive in Office.
        /// </summary>
        public void InsertXml(string XML)
        {
            object missing = Missing.Value;
            InsertXML(XML, ref missing);
        }

        public int MoveEnd(ref object Unit, ref object Count)
        {
            var position = Move(End, UnitOf(Unit), IsGiven(Count) ? Convert.ToInt32(Count) : 1, out var moved);
            End = position;
            return moved;
        }

        public int MoveStart(ref object Unit, ref object Count)
        {
            var position = Move(Start, UnitOf(Unit), IsGiven(Count) ? Convert.ToInt32(Count) : 1, out var moved);
            Start = position;
            return moved;
        }

        /// <summary>
        /// Moves the end over the characters in Cset, forward (or backward for a negative Count),
        /// at most Count characters; returns the characters moved (negative backward).
        /// </summary>
        public int MoveEndWhile(ref object Cset, ref object Count)
        {
            var moved = CountWhile(End, Convert.ToString(Cset), IsGiven(Count) ? Convert.ToInt32(Count) : int.MaxValue);
            End += moved;
            return moved;
        }

        public int MoveStartWhile(ref object Cset, ref object Count)
        {
            var moved = CountWhile(Start, Convert.ToString(Cset), IsGiven(Count) ? Convert.ToInt32(Count) : int.MaxValue);
            Start += moved;
            return moved;
        }

        public Range Next(ref object Unit, ref object Count)
        {
            var unit = UnitOf(Unit);
            var start = IsBoundary(End, unit) ? End : Move(End, unit, 1, out _);
            start = Move(start, unit, (IsGiven(Count) ? Convert.ToInt32(Count) : 1) - 1, out _);
            var end = Move(start, unit, 1, out var moved);
            return moved == 0 || start >= Story.Length ? null : new RangeClass(Story, start, end);
        }

        public Range Previous(ref object Unit, ref object Count)
        {
            var unit = UnitOf(Unit);
            var end = IsBoundary(Start, unit) ? Start : Move(Start, unit, -1, out _);
            end = Move(end, unit, 1 - (IsGiven(Count) ? Convert.ToInt32(Count) : 1), out _);
            var start = Move(end, unit, -1, out var moved);
            return moved == 0 ? null : new RangeClass(Story, start, end);
        }

        public Range Previous()
        {
            object missing = Missing.Value;
            return Previous(ref missing, ref missing);
        }

        public void Select()
        {
            Doc.Window.SelectionObject.Show(Story, Start, End, null);
        }

        public void WholeStory()
        {
            SetRange(0, Story.Length);
        }

        internal void Replace(Fragment fragment)
        {
            Story.Delete(Start, End);
            var position = Story.Insert(Start, fragment);
            SetRange(position, position + fragment.Text.Length);
        }

        internal void Reattach(Story story, int start, int end)
        {
            Story.Detach(_span);
            _span = new Span(SpanKind.Range, this, 0, 0);
            story.Attach(_span);
            SetRange(start, end);
        }

        internal static bool IsGiven(object value)
        {
            return value != null && !(value is Missing);
        }

        internal static int UnitOf(object unit)
        {
            return IsGiven(unit) ? Convert.ToInt32(unit) : (int)WdUnits.wdCharacter;
        }

        internal bool Touches(Tuple<int, int> span)
        {
            // An insertion point after the story's last mark counts as before it.
            var at = Math.Min(Start, Story.Length - 1);
            return Start == End ? span.Item1 <= at && at < span.Item2 : span.Item1 < End && Start < span.Item2;
        }

        /// <summary>
        /// The paragraphs the range touches, as [start, end) with end after the paragraph's mark.
        /// </summary>
        internal List<Tuple<int, int>> ParagraphSpans()
        {
            var result = new List<Tuple<int, int>>();
            var start = Move(Math.Min(Start + 1, Story.Length), (int)WdUnits.wdParagraph, -1, out _);
            while (start < Story.Length)
            {
                var end = Move(start, (int)WdUnits.wdParagraph, 1, out _);
                var paragraph = Tuple.Create(start, end);
                if (start > Start && !(start < End))
                {
                    break;
                }
                if (Touches(paragraph) || (Start == End && start == Start))
                {
                    result.Add(paragraph);
                }
                start = end;
            }
            return result;
        }

        internal IEnumerable<TableClass> TablesIn()
        {
            return Story.SpansOf(SpanKind.Table).Select(s => (TableClass)s.Owner).Where(t => Touches(Tuple.Create(t.Span.Start, t.Span.End)));
        }

        internal List<SectionClass> SectionsIn()
        {
            if (Story != Doc.Main)
            {
                return new List<SectionClass> { Doc.SectionOf(Story) };
            }
            var first = Story.CountBreaks(0, Math.Min(Start, Story.Length));
            var last = Story.CountBreaks(0, Math.Max(Start, End - 1));
            return Doc.SectionList.Skip(first).Take(last - first + 1).ToList();
        }

        /// <summary>
        /// The position count units after (negative: before) position; moved tells how many units it went.
        /// </summary>
        internal int Move(int position, int unit, int count, out int moved)
        {
            moved = 0;
            var step = Math.Sign(count);
            while (moved != count)
            {
                var next = Step(position, unit, step);
                if (next == position)
                {
                    break;
                }
                position = next;
                moved += step;
            }
            return position;
        }

        internal bool IsBoundary(int position, int unit)
        {
            return position == 0 || position == Story.Length || Step(Step(position, unit, -1), unit, 1) == position;
        }

        private int Step(int position, int unit, int direction)
        {
            var length = Story.Length;
            switch ((WdUnits)unit)
            {
                case WdUnits.wdCharacter:
                    return Math.Max(0, Math.Min(length, position + direction));
                case WdUnits.wdStory:
                    return direction > 0 ? length : 0;
                case WdUnits.wdWord:
                    if (direction > 0)
                    {
                        var wordChar = position < length && char.IsLetterOrDigit(Story[position]);
                        while (position < length && wordChar && char.IsLetterOrDigit(Story[position]))
                        {
                            position++;
                        }
                        if (!wordChar && position < length)
                        {
                            position++;
                        }
                        while (position < length && Story[position] == ' ')
                        {
                            position++;
                        }
                        return position;
                    }
                    while (position > 0 && Story[position - 1] == ' ')
                    {
                        position--;
                    }
                    if (position > 0 && !char.IsLetterOrDigit(Story[position - 1]))
                    {
                        return position - 1;
                    }
                    while (position > 0 && char.IsLetterOrDigit(Story[position - 1]))
                    {
                        position--;
                    }
                    return position;
                case WdUnits.wdParagraph:
                // A line is treated here as a paragraph, unlike Word, which moves by lines as they
                // are laid out on the page.
                case WdUnits.wdLine:
                    if (direction > 0)
                    {
                        while (position < length && !IsParagraphEnd(Story[position]))
                        {
                            position++;
                        }
                        return Math.Min(length, position + 1);
                    }
                    if (position > 0)
                    {
                        position--;
                    }
                    while (position > 0 && !IsParagraphEnd(Story[position - 1]))
                    {
                        position--;
                    }
                    return position;
                // Units other than character, word, line, paragraph and story throw here, unlike
                // Word, which also moves by sentences, sections, tables and more; wdCell is
                // handled only by the selection's MoveBy.
                default:
                    throw new COMException("The stand-in does not move by the unit " + unit + ".");
            }
        }

        private static bool IsParagraphEnd(char c)
        {
            return c == Story.ParagraphMark || c == Story.CellMark || c == Story.SectionMark;
        }

        private int CountWhile(int position, string characters, int count)
        {
            var moved = 0;
            if (count > 0)
            {
                while (moved < count && position + moved < Story.Length && characters.IndexOf(Story[position + moved]) >= 0)
                {
                    moved++;
                }
            }
            else
            {
                while (moved > count && position + moved > 0 && characters.IndexOf(Story[position + moved - 1]) >= 0)
                {
                    moved--;
                }
            }
            return moved;
        }
    }

    /// <summary>
    /// The window's selection: a range that can move to another story, or hold floating shapes.
    /// </summary>
    public class SelectionClass : RangeClass, Selection
    {
        private List<ShapeClass> _shapes = new List<ShapeClass>();

        internal SelectionClass(Story story)
            : base(story, 0, 0)
        {
        }

        public ContentControls ContentControls => new ContentControlsClass(this);
        public Range Range => Duplicate;
        public ShapeRange ShapeRange => new ShapesClass(_shapes);

        public WdSelectionType Type
        {
            get
            {
                if (_shapes.Count > 0)
                {
                    return WdSelectionType.wdSelectionShape;
                }
                if (End == Start + 1 && Story[Start] == Story.PictureMark)
                {
                    return WdSelectionType.wdSelectionInlineShape;
                }
                return Start == End ? WdSelectionType.wdSelectionIP : WdSelectionType.wdSelectionNormal;
            }
        }

        public void InsertSymbol(int CharacterNumber, ref object Font, ref object Unicode, ref object Bias)
        {
            // Font, Unicode and Bias are ignored and the character takes the formatting at Start,
            // unlike Word, which inserts the symbol in the font given.
            TypeText(char.ConvertFromUtf32(CharacterNumber));
        }

        public int MoveLeft(ref object Unit, ref object Count, ref object Extend)
        {
            return MoveBy(Unit, -(IsGiven(Count) ? Convert.ToInt32(Count) : 1), Extend);
        }

        public int MoveLeft()
        {
            object missing = Missing.Value;
            return MoveLeft(ref missing, ref missing, ref missing);
        }

        public int MoveRight(ref object Unit, ref object Count, ref object Extend)
        {
            return MoveBy(Unit, IsGiven(Count) ? Convert.ToInt32(Count) : 1, Extend);
        }

        public int MoveUp(ref object Unit, ref object Count, ref object Extend)
        {
            // Here and in MoveDown, Unit is ignored and the move is always by paragraphs, unlike
            // Word, where MoveUp and MoveDown go by lines unless another unit is given.
            return MoveBy((int)WdUnits.wdParagraph, -(IsGiven(Count) ? Convert.ToInt32(Count) : 1), Extend);
        }

        public int MoveDown(ref object Unit, ref object Count, ref object Extend)
        {
            return MoveBy((int)WdUnits.wdParagraph, IsGiven(Count) ? Convert.ToInt32(Count) : 1, Extend);
        }

        /// <summary>
        /// Pastes the clipboard's text only.
        /// </summary>
        public void PasteAndFormat(WdRecoveryType Type)
        {
            // Only wdFormatPlainText is told apart; every other recovery type pastes as Paste
            // does, unlike Word, which applies each type's own formatting rules.
            var fragment = Doc.App.Clipboard.Read(Doc, Type == WdRecoveryType.wdFormatPlainText);
            if (fragment != null)
            {
                TypeFragment(fragment);
            }
        }

        public new void Paste()
        {
            var fragment = Doc.App.Clipboard.Read(Doc, false);
            if (fragment != null)
            {
                TypeFragment(fragment);
            }
        }

        public new void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            TypeFragment(WordDocumentFile.ReadBody(Doc.App, FileName));
        }

        public new void InsertFile(string FileName)
        {
            object missing = Missing.Value;
            InsertFile(FileName, ref missing, ref missing, ref missing, ref missing);
        }

        public new void InsertXML(string XML, ref object Transform)
        {
            TypeFragment(WordDocumentFile.ReadBody(Doc.App, XML, true));
        }

        public void TypeParagraph()
        {
            TypeText(Story.ParagraphMark.ToString());
        }

        /// <summary>
        /// Replaces the selection by the text and leaves the insertion point after it.
        /// </summary>
        public void TypeText(string Text)
        {
            var fragment = new Fragment();
            fragment.Text.Append(Text);
            fragment.Props.AddRange(Enumerable.Repeat(Story.PropsAt(Start), Text.Length));
            TypeFragment(fragment);
        }

        internal void TypeFragment(Fragment fragment)
        {
            Replace(fragment);
            Show(Story, End, End, null);
        }

        /// <summary>
        /// Moves the selection (to text in a story, or to floating shapes) and tells the application.
        /// </summary>
        internal void Show(Story story, int start, int end, List<ShapeClass> shapes)
        {
            _shapes = shapes ?? new List<ShapeClass>();
            if (story != Story)
            {
                Reattach(story, start, end);
            }
            else
            {
                SetRange(start, end);
            }
            Doc.App.OnSelectionChange(this);
        }

        private int MoveBy(object unit, int count, object extend)
        {
            if (UnitOf(unit) == (int)WdUnits.wdCell)
            {
                return MoveByCell(count);
            }
            int moved;
            if (IsGiven(extend) && Convert.ToInt32(extend) != 0)
            {
                var end = Move(End, UnitOf(unit), count, out moved);
                Show(Story, Math.Min(Start, end), Math.Max(Start, end), null);
                return Math.Abs(moved);
            }
            if (Start != End)
            {
                // A selection first collapses to the side it moves to; that counts as one move.
                var side = Move(count < 0 ? Start : End, UnitOf(unit), count - Math.Sign(count), out moved);
                Show(Story, side, side, null);
                return 1 + Math.Abs(moved);
            }
            var position = Move(Start, UnitOf(unit), count, out moved);
            Show(Story, position, position, null);
            return Math.Abs(moved);
        }

        /// <summary>
        /// Selects the next (previous) cell of the table; after the last cell a row is added.
        /// </summary>
        private int MoveByCell(int count)
        {
            var table = TablesIn().FirstOrDefault() ?? throw new COMException("The selection is not in a table.");
            var cells = table.CellSpans().ToList();
            var index = cells.FindIndex(c => c.Item1 <= Start && Start <= c.Item2) + Math.Sign(count);
            if (index >= cells.Count)
            {
                table.AddRow();
                cells = table.CellSpans().ToList();
            }
            index = Math.Max(0, Math.Min(index, cells.Count - 1));
            Show(Story, cells[index].Item1, cells[index].Item2, null);
            return 1;
        }
    }

    /// <summary>
    /// Range.Find with the Execute2007 form the add-in calls: plain text, optionally replaced.
    /// </summary>
    public class FindClass : Find
    {
        private readonly RangeClass _range;

        internal FindClass(RangeClass range)
        {
            _range = range;
        }

        public bool Execute2007(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl, ref object MatchPrefix, ref object MatchSuffix, ref object MatchPhrase, ref object IgnoreSpace, ref object IgnorePunct)
        {
            // Only FindText, MatchCase, ReplaceWith and Replace are read; whole-word, wildcard,
            // direction, wrap and formatting options are ignored here, unlike Word, which honours
            // them.
            var what = Convert.ToString(FindText, CultureInfo.InvariantCulture);
            var comparison = RangeClass.IsGiven(MatchCase) && Convert.ToBoolean(MatchCase) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var replaceAll = RangeClass.IsGiven(Replace) && Convert.ToInt32(Replace) == (int)WdReplace.wdReplaceAll;
            var replacement = RangeClass.IsGiven(ReplaceWith) ? Convert.ToString(ReplaceWith, CultureInfo.InvariantCulture) : null;
            var story = _range.Story;
            var found = false;
            var position = _range.Start;
            while (what.Length > 0)
            {
                var index = story.GetText(position, _range.End).IndexOf(what, comparison);
                if (index < 0)
                {
                    break;
                }
                found = true;
                var start = position + index;
                if (replacement == null)
                {
                    _range.SetRange(start, start + what.Length);
                    break;
                }
                var end = _range.End;
                var length = story.Length;
                story.Delete(start, start + what.Length);
                if (story.Length == length)
                {
                    break;
                }
                story.Insert(start, replacement);
                _range.SetRange(_range.Start, end - what.Length + replacement.Length);
                position = start + replacement.Length;
                if (!replaceAll)
                {
                    break;
                }
            }
            return found;
        }
    }
}
