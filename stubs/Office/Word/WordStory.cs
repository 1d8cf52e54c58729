// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): the text model, a story's characters with what is anchored in them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// What a span anchors; it decides how the span follows edits around it.
    /// </summary>
    internal enum SpanKind
    {
        Range,
        Bookmark,
        Field,
        Picture,
        Table,
        Control
    }

    /// <summary>
    /// Start/End positions in a story that follow its edits. Text inserted at a span's start goes
    /// inside it (before it for fields, pictures and tables, whose first character is their own
    /// mark); text inserted at its end stays outside (inside for content controls, which have no
    /// marks). A bookmark, field, picture or table whose text is deleted whole is removed.
    /// </summary>
    internal sealed class Span
    {
        internal Span(SpanKind kind, object owner, int start, int end)
        {
            Kind = kind;
            Owner = owner;
            Start = start;
            End = end;
        }

        internal SpanKind Kind { get; }
        internal object Owner { get; }
        internal Story Story { get; set; }
        internal int Start { get; set; }
        internal int End { get; set; }
        internal bool Removed { get; set; }

        internal void Inserted(int position, int count)
        {
            var startMoves = Kind == SpanKind.Field || Kind == SpanKind.Picture || Kind == SpanKind.Table ? Start >= position : Start > position;
            var endMoves = Kind == SpanKind.Control ? End >= position : End > position;
            if (startMoves)
            {
                Start += count;
            }
            if (endMoves)
            {
                End += count;
            }
        }

        internal bool IsDeletedBy(int from, int to)
        {
            var covered = from <= Start && End <= to;
            switch (Kind)
            {
                case SpanKind.Range: return false;
                case SpanKind.Bookmark: return covered && (Start < End || (from < Start && Start < to));
                case SpanKind.Control: return covered && (from < Start || End < to);
                default: return covered;
            }
        }

        internal void Deleted(int from, int to)
        {
            Start = Map(Start, from, to);
            End = Map(End, from, to);
        }

        private static int Map(int position, int from, int to)
        {
            return position <= from ? position : position >= to ? position - (to - from) : from;
        }
    }

    /// <summary>
    /// A paragraph's formatting, kept on each of its characters (the paragraph mark's counts).
    /// </summary>
    internal sealed class ParaProps
    {
        internal static readonly ParaProps Plain = new ParaProps(null, null, false);

        internal ParaProps(StyleClass style, ListTemplateClass list, bool restart)
        {
            Style = style;
            List = list;
            Restart = restart;
        }

        /// <summary>
        /// Null (or a deleted style) reads as the document's Normal style.
        /// </summary>
        internal StyleClass Style { get; }
        internal ListTemplateClass List { get; }
        internal bool Restart { get; }
    }

    /// <summary>
    /// A piece of text with what it anchors, positions relative to its start: what Copy puts on
    /// the clipboard, what a file's body is read into, and what FormattedText carries.
    /// </summary>
    internal sealed class Fragment
    {
        internal readonly StringBuilder Text = new StringBuilder();
        internal readonly List<ParaProps> Props = new List<ParaProps>();
        internal readonly List<Span> Items = new List<Span>();
        internal readonly List<ShapeClass> Shapes = new List<ShapeClass>();

        internal void Append(string text, ParaProps props)
        {
            Text.Append(text);
            Props.AddRange(Enumerable.Repeat(props ?? ParaProps.Plain, text.Length));
        }
    }

    /// <summary>
    /// One story (main text, a header or footer, a shape's text frame): its characters, the
    /// paragraph formatting of each, and the spans anchored in it. Paragraphs end in '\r' (a
    /// story always ends in one that cannot be deleted), table cells and rows in '\a', sections in
    /// '\f'; a field is '\u0013' code '\u0014' result '\u0015'; an inline picture is '\u0001'.
    /// </summary>
    internal sealed class Story
    {
        internal const char ParagraphMark = '\r';
        internal const char CellMark = '\a';
        internal const char SectionMark = '\f';
        internal const char FieldBegin = '\u0013';
        internal const char FieldSeparator = '\u0014';
        internal const char FieldEnd = '\u0015';
        internal const char PictureMark = '\u0001';

        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<ParaProps> _props = new List<ParaProps>();
        private readonly List<Span> _spans = new List<Span>();
        private readonly List<WeakReference<Span>> _ranges = new List<WeakReference<Span>>();

        internal Story(DocumentClass document, WdStoryType type)
        {
            Document = document;
            Type = type;
            _text.Append(ParagraphMark);
            _props.Add(ParaProps.Plain);
        }

        internal DocumentClass Document { get; }
        internal WdStoryType Type { get; }
        internal List<ShapeClass> Shapes { get; } = new List<ShapeClass>();
        internal int Length => _text.Length;

        internal char this[int position] => _text[position];

        internal RangeClass WholeRange()
        {
            return new RangeClass(this, 0, Length);
        }

        internal string GetText(int start, int end)
        {
            return _text.ToString(start, end - start);
        }

        internal ParaProps PropsAt(int position)
        {
            return _props[Math.Max(0, Math.Min(position, _props.Count - 1))];
        }

        internal void SetProps(int start, int end, Func<ParaProps, ParaProps> change)
        {
            for (var i = start; i < end && i < _props.Count; i++)
            {
                _props[i] = change(_props[i]);
            }
            Document.Changed();
        }

        /// <summary>
        /// The spans of a kind, in text order.
        /// </summary>
        internal IEnumerable<Span> SpansOf(SpanKind kind)
        {
            return _spans.Where(s => s.Kind == kind && !s.Removed).OrderBy(s => s.Start).ThenByDescending(s => s.End).ToList();
        }

        internal void Attach(Span span)
        {
            span.Story = this;
            if (span.Kind == SpanKind.Range)
            {
                if (_ranges.Count >= 1024)
                {
                    _ranges.RemoveAll(r => !r.TryGetTarget(out _));
                }
                _ranges.Add(new WeakReference<Span>(span));
            }
            else
            {
                _spans.Add(span);
            }
        }

        internal void Detach(Span span)
        {
            _spans.Remove(span);
            _ranges.RemoveAll(r => !r.TryGetTarget(out var target) || target == span);
        }

        /// <summary>
        /// Where text inserted at a position lands: never after the story's last paragraph mark.
        /// </summary>
        internal int InsertionPoint(int position)
        {
            position = Math.Max(0, Math.Min(position, Length));
            return position == Length && Length > 0 && _text[Length - 1] == ParagraphMark ? Length - 1 : position;
        }

        /// <summary>
        /// Inserts text formatted as the paragraph it lands in; returns where it went.
        /// </summary>
        internal int Insert(int position, string text)
        {
            position = InsertionPoint(position);
            var props = PropsAt(position);
            InsertCore(position, text, Enumerable.Repeat(props, text.Length));
            return position;
        }

        internal int Insert(int position, Fragment fragment)
        {
            position = InsertionPoint(position);
            InsertCore(position, fragment.Text.ToString(), fragment.Props.Select(Document.Adopt));
            foreach (var item in fragment.Items)
            {
                Document.Anchor(this, item, position);
            }
            foreach (var shape in fragment.Shapes)
            {
                var copy = shape.CopyFor(Document);
                copy.Owner = this;
                Shapes.Add(copy);
            }
            return position;
        }

        internal Fragment Extract(int start, int end)
        {
            var fragment = new Fragment();
            fragment.Text.Append(_text.ToString(start, end - start));
            fragment.Props.AddRange(_props.GetRange(start, end - start));
            foreach (var span in _spans.Where(s => !s.Removed && s.Start >= start && s.End <= end && (s.Start < end || s.Start == s.End)))
            {
                fragment.Items.Add(new Span(span.Kind, span.Owner, span.Start - start, span.End - start));
            }
            return fragment;
        }

        /// <summary>
        /// Deletes [start, end); the story's last paragraph mark stays.
        /// </summary>
        internal void Delete(int start, int end)
        {
            start = Math.Max(0, start);
            end = Math.Min(end, Length);
            if (end == Length && Length > 0 && _text[Length - 1] == ParagraphMark)
            {
                end--;
            }
            if (start >= end)
            {
                return;
            }
            var removedText = _text.ToString(start, end - start);
            Document.BreaksRemoved(this, CountBreaks(0, start), removedText.Count(c => c == SectionMark));
            _text.Remove(start, end - start);
            _props.RemoveRange(start, end - start);
            foreach (var span in AllSpans())
            {
                if (span.IsDeletedBy(start, end))
                {
                    span.Removed = true;
                    _spans.Remove(span);
                }
                else
                {
                    span.Deleted(start, end);
                }
            }
            Document.Changed();
        }

        internal int CountBreaks(int start, int end)
        {
            var count = 0;
            for (var i = start; i < end; i++)
            {
                if (_text[i] == SectionMark)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The end of the field whose begin mark is at start (after its end mark), or -1.
        /// </summary>
        internal int MatchingFieldEnd(int start, char stopAt = FieldEnd)
        {
            var depth = 0;
            for (var i = start + 1; i < Length; i++)
            {
                var c = _text[i];
                if (c == FieldBegin)
                {
                    depth++;
                }
                else if (c == FieldEnd && depth > 0)
                {
                    depth--;
                }
                else if (c == stopAt && depth == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private void InsertCore(int position, string text, IEnumerable<ParaProps> props)
        {
            if (text.Length == 0)
            {
                return;
            }
            Document.BreaksInserted(this, CountBreaks(0, position), text.Count(c => c == SectionMark));
            _text.Insert(position, text);
            _props.InsertRange(position, props);
            foreach (var span in AllSpans())
            {
                span.Inserted(position, text.Length);
            }
            Document.Changed();
        }

        private List<Span> AllSpans()
        {
            var result = new List<Span>(_spans);
            _ranges.RemoveAll(r => !r.TryGetTarget(out _));
            foreach (var reference in _ranges)
            {
                if (reference.TryGetTarget(out var span))
                {
                    result.Add(span);
                }
            }
            return result;
        }
    }
}
