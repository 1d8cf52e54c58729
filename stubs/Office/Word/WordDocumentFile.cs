// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word): the document file the stand-in opens and saves, and its clipboard.
/*
 * The stand-in's document file: UTF-8 XML (any file name). Open, SaveAs, InsertFile,
 * Documents.Add(template), InsertXML, WordOpenXML and the clipboard use it. A file that is not
 * this XML opens as plain text, one paragraph per line; an .htm or .html file as HTML (see FromHtml).
 * <document protection="wdAllowOnlyFormFields" password="" trackRevisions="true" template="path">   (attributes optional)
 *   <properties><property name="Title" type="msoPropertyTypeString">value</property></properties>   built-in properties
 *   <customProperties><property name="X" type="msoPropertyTypeNumber">1</property></customProperties>
 *   <variables><variable name="eDbsPath">value</variable></variables>
 *   <customXml><part id="{GUID}">the part's XML, as text</part></customXml>
 *   <contentTypeProperties><property name="X" readOnly="false">value</property></contentTypeProperties>
 *   <styles><style name="Quote" type="wdStyleTypeParagraph" size="11"/></styles>   styles beside the built-in ones (Normal, Heading 1-9, TOC 1-9, Title...)
 *   <section orientation="wdOrientPortrait" topMargin="72" bottomMargin="72" leftMargin="72" rightMargin="72"
 *            firstPageTray="0" otherPagesTray="0" differentFirstPage="0" oddAndEven="0" protectedForForms="true">   one per section, in order
 *     <header type="wdHeaderFooterPrimary" linkToPrevious="false" restartNumbering="false">CONTENT</header>
 *     <footer type="wdHeaderFooterFirstPage">CONTENT</footer>
 *   </section>
 *   <body>CONTENT</body>
 * </document>
 * CONTENT is text and these elements, in text order:
 * <p style="Heading 1" list="name" restart="true"/>   ends a paragraph, giving it a style (default Normal) and list
 * <sectionBreak/>                                     ends a section (the sections follow the <section> elements)
 * <bookmarkStart name="x"/> ... <bookmarkEnd name="x"/>
 * <field code=" DOCVARIABLE x " locked="false">CONTENT (the result)</field>
 * <picture source="path" alt="" width="72" height="72" lockAspectRatio="true"/>   inline picture, sizes in points
 * <control id="1" title="" lockContents="false" lockControl="false">CONTENT</control>
 * <table columns="2"><row><cell>CONTENT</cell><cell/></row></table>
 * <shape name="dbImage_001" type="msoPicture" autoShapeType="msoShapeRectangle" visible="true" alt="" width="72" height="72"
 *        picture="path" lineVisible="true" lineWeight="0.75">CONTENT (its text frame)</shape>   floating shape, in a body, header or footer
 * A line break in text, with the white space around it, is layout and is left out. The last
 * paragraph needs no <p/> when it is Normal. Every part but <body> may be left out: the smallest
 * document is <document><body>Hello</body></document>.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Reads and writes the stand-in's document file (described at the top of this file).
    /// </summary>
    internal static class WordDocumentFile
    {
        /// <summary>
        /// The clipboard format of copied content (the XML of a document with just a body).
        /// </summary>
        internal const string ClipboardFormat = "Word stand-in document";

        private static readonly Regex LineBreak = new Regex(@"\s*\n\s*");

        internal static void Load(DocumentClass document, string fileName, bool asTemplate)
        {
            var text = File.ReadAllText(fileName);
            var extension = Path.GetExtension(fileName).ToLowerInvariant();
            var root = extension == ".htm" || extension == ".html" ? FromHtml(text, Path.GetDirectoryName(Path.GetFullPath(fileName))) : Parse(text);
            document.Loading(true);
            try
            {
                if (root != null)
                {
                    Read(document, root, asTemplate);
                }
                else
                {
                    var fragment = new Fragment();
                    fragment.Append(string.Join(Story.ParagraphMark.ToString(), text.Replace("\r\n", "\n").Split('\n')), null);
                    document.Main.Insert(0, fragment);
                }
            }
            finally
            {
                document.Loading(false);
            }
        }

        /// <summary>
        /// The body of a file (or of XML) with its shapes, as it is inserted into a document.
        /// </summary>
        internal static Fragment ReadBody(ApplicationClass application, string source, bool isXml = false)
        {
            var document = new DocumentClass(application, string.Empty, false);
            if (isXml)
            {
                var root = Parse(source) ?? throw new System.Runtime.InteropServices.COMException("The XML markup cannot be inserted in the specified location.");
                document.Loading(true);
                Read(document, root, true);
                document.Loading(false);
            }
            else
            {
                Load(document, source, true);
            }
            var fragment = document.Main.Extract(0, document.Main.Length);
            fragment.Shapes.AddRange(document.Main.Shapes);
            return fragment;
        }

        /// <summary>
        /// The whole document, or (given a fragment) a document with just that body.
        /// </summary>
        internal static string Write(DocumentClass document, Fragment body)
        {
            var root = new XElement("document");
            if (body == null)
            {
                if (document.ProtectionType != WdProtectionType.wdNoProtection)
                {
                    root.Add(new XAttribute("protection", document.ProtectionType), new XAttribute("password", document.Password ?? string.Empty));
                }
                root.Add(new XAttribute("trackRevisions", document.TrackRevisions), new XAttribute("template", ((TemplateClass)document.AttachedTemplate).FullName));
                root.Add(document.BuiltInProperties.ToXml("properties"), document.CustomProperties.ToXml("customProperties"));
                root.Add(new XElement("variables", document.VariableList.Select(v => new XElement("variable", new XAttribute("name", v.Name), v.Value))));
                root.Add(new XElement("customXml", document.XmlParts.Cast<CustomXMLPart>().Select(p => new XElement("part", new XAttribute("id", p.Id), p.XML))));
                root.Add(new XElement("contentTypeProperties", document.ContentType.Cast<MetaPropertyClass>().Select(p => new XElement("property", new XAttribute("name", p.Name), new XAttribute("readOnly", p.IsReadOnly), p.Value))));
                root.Add(new XElement("styles", document.StyleList.List.Where(s => s.BuiltinId == 0).Select(s => new XElement("style", new XAttribute("name", s.NameLocal), new XAttribute("type", s.Type), new XAttribute("size", s.FontSize)))));
                foreach (var section in document.SectionList)
                {
                    var setup = section.Setup;
                    var element = new XElement("section",
                        new XAttribute("orientation", setup.Orientation), new XAttribute("topMargin", setup.TopMargin), new XAttribute("bottomMargin", setup.BottomMargin),
                        new XAttribute("leftMargin", setup.LeftMargin), new XAttribute("rightMargin", setup.RightMargin), new XAttribute("firstPageTray", (int)setup.FirstPageTray),
                        new XAttribute("otherPagesTray", (int)setup.OtherPagesTray), new XAttribute("differentFirstPage", setup.DifferentFirstPageHeaderFooter),
                        new XAttribute("oddAndEven", setup.OddAndEvenPagesHeaderFooter), new XAttribute("protectedForForms", section.ProtectedForForms));
                    foreach (var isHeader in new[] { true, false })
                    {
                        foreach (WdHeaderFooterIndex index in Enum.GetValues(typeof(WdHeaderFooterIndex)))
                        {
                            var headerFooter = ((HeadersFootersClass)(isHeader ? section.Headers : section.Footers)).Get(index);
                            var part = new XElement(isHeader ? "header" : "footer", new XAttribute("type", index), new XAttribute("linkToPrevious", headerFooter.LinkToPrevious), new XAttribute("restartNumbering", headerFooter.RestartNumberingAtSection));
                            if (!headerFooter.LinkToPrevious)
                            {
                                WriteContent(part, document, headerFooter.OwnStory.Extract(0, headerFooter.OwnStory.Length), headerFooter.OwnStory.Shapes);
                            }
                            element.Add(part);
                        }
                    }
                    root.Add(element);
                }
                body = document.Main.Extract(0, document.Main.Length);
                body.Shapes.AddRange(document.Main.Shapes);
            }
            var bodyElement = new XElement("body");
            WriteContent(bodyElement, document, body, body.Shapes);
            root.Add(bodyElement);
            return root.ToString();
        }

        /// <summary>
        /// A PDF of the main text, one line per paragraph (the stand-in renders nothing else).
        /// </summary>
        internal static void WritePdf(DocumentClass document, string fileName)
        {
            var lines = document.DisplayText(document.Main, 0, document.Main.Length).Split(Story.ParagraphMark, Story.CellMark, Story.SectionMark).ToList();
            var pages = Enumerable.Range(0, Math.Max(1, (lines.Count + 49) / 50)).Select(p => lines.Skip(p * 50).Take(50).ToList()).ToList();
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var kids = new List<string>();
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 11 Tf 72 770 Td 14 TL");
                foreach (var line in page)
                {
                    var text = new string(line.Select(c => c < 32 || c > 126 ? '?' : c).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                    content.Append(" (").Append(text).Append(") ' ");
                }
                content.Append(" ET");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(fileName, Encoding.ASCII.GetBytes(pdf.ToString()));
        }

        internal static XElement Parse(string text)
        {
            if (!text.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                return null;
            }
            try
            {
                var root = XElement.Parse(text);
                return root.Name.LocalName == "document" ? root : null;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// An HTML file as this file format, read as Word reads HTML (no more of it than that):
        /// the text of its body with white space collapsed and entities decoded, a paragraph ended
        /// by each br and p end (and by a div, li, h1-h6 or tr end after text), and a picture for
        /// each img, its src taken relative to the file's folder.
        /// </summary>
        private static XElement FromHtml(string html, string folder)
        {
            const RegexOptions options = RegexOptions.Singleline | RegexOptions.IgnoreCase;
            var match = Regex.Match(html, "<body[^>]*>(.*?)(</body|$)", options);
            var content = Regex.Replace(match.Success ? match.Groups[1].Value : html, @"<!--.*?-->|<[!?][^>]*>|<(head|style|script|title)\b.*?</\1\s*>", string.Empty, options);
            var body = new XElement("body");
            var inParagraph = false;
            foreach (Match token in Regex.Matches(content, @"<(/?)([a-zA-Z0-9]+)([^>]*)>|[^<]+"))
            {
                var name = token.Groups[2].Value.ToLowerInvariant();
                if (!token.Groups[2].Success)
                {
                    var text = System.Net.WebUtility.HtmlDecode(Regex.Replace(token.Value, "[ \t\r\n\f]+", " "));
                    text = inParagraph ? text : text.TrimStart(' ');
                    body.Add(text);
                    inParagraph |= text.Length > 0;
                }
                else if (name == "img" && Regex.Match(token.Groups[3].Value, @"\bsrc\s*=\s*(""(?<v>[^""]+)""|'(?<v>[^']+)'|(?<v>[^\s""'/>]+))", options) is Match src && src.Success)
                {
                    var source = System.Net.WebUtility.HtmlDecode(src.Groups["v"].Value);
                    body.Add(new XElement("picture", new XAttribute("source", source.Contains("://") ? source : Path.Combine(folder, source))));
                    inParagraph = true;
                }
                else if (name == "br" || (token.Groups[1].Length > 0 && (name == "p" || (inParagraph && Regex.IsMatch(name, "^(div|li|h[1-6]|tr)$")))))
                {
                    if (body.LastNode is XText last)
                    {
                        last.Value = last.Value.TrimEnd(' ');
                    }
                    body.Add(new XElement("p"));
                    inParagraph = false;
                }
            }
            return new XElement("document", body);
        }

        #region Reading

        private static void Read(DocumentClass document, XElement root, bool asTemplate)
        {
            if (Enum.TryParse((string)root.Attribute("protection"), out WdProtectionType protection))
            {
                object noReset = true, password = (string)root.Attribute("password"), missing = System.Reflection.Missing.Value;
                document.Protect(protection, ref noReset, ref password, ref missing, ref missing);
            }
            document.TrackRevisions = (bool?)root.Attribute("trackRevisions") ?? false;
            if (!asTemplate)
            {
                document.AttachedTemplate = (string)root.Attribute("template");
                var properties = new DocumentPropertiesClass();
                properties.LoadXml(root.Element("properties"));
                foreach (DocumentProperty property in properties)
                {
                    if (document.BuiltInProperties.Cast<DocumentProperty>().Any(p => string.Equals(p.Name, property.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        document.BuiltInProperties[property.Name].Value = property.Value;
                    }
                    else
                    {
                        document.BuiltInProperties.Add(property.Name, false, property.Type, property.Value, System.Reflection.Missing.Value);
                    }
                }
            }
            document.CustomProperties.LoadXml(root.Element("customProperties"));
            foreach (var variable in root.Element("variables")?.Elements("variable") ?? Enumerable.Empty<XElement>())
            {
                document.VariableList.Add(new VariableClass(document, (string)variable.Attribute("name"), variable.Value));
            }
            foreach (var part in root.Element("customXml")?.Elements("part") ?? Enumerable.Empty<XElement>())
            {
                document.XmlParts.Load((string)part.Attribute("id"), part.Value);
            }
            foreach (var property in root.Element("contentTypeProperties")?.Elements("property") ?? Enumerable.Empty<XElement>())
            {
                document.ContentType.Add((string)property.Attribute("name"), property.Value, (bool?)property.Attribute("readOnly") ?? false);
            }
            foreach (var element in root.Element("styles")?.Elements("style") ?? Enumerable.Empty<XElement>())
            {
                var style = document.StyleList.Find((string)element.Attribute("name"))
                    ?? document.StyleList.Add((string)element.Attribute("name"), Enum.TryParse((string)element.Attribute("type"), out WdStyleType type) ? type : WdStyleType.wdStyleTypeParagraph);
                style.FontSize = (float?)element.Attribute("size") ?? style.FontSize;
            }
            LoadStory(document.Main, ReadContent(document, root.Element("body")));
            var sections = root.Elements("section").ToList();
            for (var i = 0; i < sections.Count && i < document.SectionList.Count; i++)
            {
                ReadSection(document, document.SectionList[i], sections[i]);
            }
        }

        private static void ReadSection(DocumentClass document, SectionClass section, XElement element)
        {
            var setup = section.Setup;
            setup.Orientation = Enum.TryParse((string)element.Attribute("orientation"), out WdOrientation orientation) ? orientation : setup.Orientation;
            setup.TopMargin = (float?)element.Attribute("topMargin") ?? setup.TopMargin;
            setup.BottomMargin = (float?)element.Attribute("bottomMargin") ?? setup.BottomMargin;
            setup.LeftMargin = (float?)element.Attribute("leftMargin") ?? setup.LeftMargin;
            setup.RightMargin = (float?)element.Attribute("rightMargin") ?? setup.RightMargin;
            setup.FirstPageTray = (WdPaperTray)((int?)element.Attribute("firstPageTray") ?? 0);
            setup.OtherPagesTray = (WdPaperTray)((int?)element.Attribute("otherPagesTray") ?? 0);
            setup.DifferentFirstPageHeaderFooter = (int?)element.Attribute("differentFirstPage") ?? 0;
            setup.OddAndEvenPagesHeaderFooter = (int?)element.Attribute("oddAndEven") ?? 0;
            section.ProtectedForForms = (bool?)element.Attribute("protectedForForms") ?? true;
            foreach (var part in element.Elements().Where(e => e.Name == "header" || e.Name == "footer"))
            {
                var index = Enum.TryParse((string)part.Attribute("type"), out WdHeaderFooterIndex type) ? type : WdHeaderFooterIndex.wdHeaderFooterPrimary;
                var headerFooter = ((HeadersFootersClass)(part.Name == "header" ? section.Headers : section.Footers)).Get(index);
                headerFooter.Load((bool?)part.Attribute("linkToPrevious") ?? false, (bool?)part.Attribute("restartNumbering") ?? false);
                LoadStory(headerFooter.OwnStory, ReadContent(document, part));
            }
        }

        /// <summary>
        /// Makes a story hold the fragment; its last paragraph mark becomes the story's own.
        /// </summary>
        private static void LoadStory(Story story, Fragment fragment)
        {
            var length = fragment.Text.Length;
            ParaProps last = null;
            if (length > 0 && fragment.Text[length - 1] == Story.ParagraphMark)
            {
                last = fragment.Props[length - 1];
                fragment.Text.Length = length - 1;
                fragment.Props.RemoveAt(length - 1);
            }
            story.Delete(0, story.Length);
            story.Insert(0, fragment);
            if (last != null)
            {
                story.SetProps(story.Length - 1, story.Length, p => story.Document.Adopt(last));
            }
        }

        private static Fragment ReadContent(DocumentClass document, XElement container)
        {
            var fragment = new Fragment();
            var paragraphStart = 0;
            ReadContent(document, container, fragment, ref paragraphStart, new Dictionary<string, int>());
            return fragment;
        }

        private static void ReadContent(DocumentClass document, XElement container, Fragment fragment, ref int paragraphStart, Dictionary<string, int> bookmarks)
        {
            foreach (var node in container?.Nodes() ?? Enumerable.Empty<XNode>())
            {
                if (node is XText text)
                {
                    fragment.Append(LineBreak.Replace(text.Value, string.Empty), null);
                    continue;
                }
                var element = node as XElement;
                var position = fragment.Text.Length;
                switch (element?.Name.LocalName)
                {
                    case "p":
                        fragment.Append(Story.ParagraphMark.ToString(), null);
                        var props = new ParaProps(StyleNamed(document, (string)element.Attribute("style")), ListNamed(document, (string)element.Attribute("list")), (bool?)element.Attribute("restart") ?? false);
                        for (var i = paragraphStart; i <= position; i++)
                        {
                            fragment.Props[i] = props;
                        }
                        paragraphStart = position + 1;
                        break;
                    case "sectionBreak":
                        fragment.Append(Story.SectionMark.ToString(), null);
                        paragraphStart = position + 1;
                        break;
                    case "bookmarkStart":
                        bookmarks[(string)element.Attribute("name")] = position;
                        break;
                    case "bookmarkEnd":
                        var name = (string)element.Attribute("name");
                        fragment.Items.Add(new Span(SpanKind.Bookmark, name, bookmarks.TryGetValue(name, out var start) ? start : position, position));
                        break;
                    case "field":
                        fragment.Append(Story.FieldBegin + (string)element.Attribute("code") + Story.FieldSeparator, null);
                        ReadContent(document, element, fragment, ref paragraphStart, bookmarks);
                        fragment.Append(Story.FieldEnd.ToString(), null);
                        fragment.Items.Add(new Span(SpanKind.Field, (bool?)element.Attribute("locked") ?? false, position, fragment.Text.Length));
                        break;
                    case "picture":
                        var picture = new InlineShapeClass
                        {
                            Source = (string)element.Attribute("source"),
                            AlternativeText = (string)element.Attribute("alt") ?? string.Empty,
                            Width = (float?)element.Attribute("width") ?? 72,
                            Height = (float?)element.Attribute("height") ?? 72,
                            LockAspectRatio = (bool?)element.Attribute("lockAspectRatio") ?? true ? MsoTriState.msoTrue : MsoTriState.msoFalse
                        };
                        fragment.Append(Story.PictureMark.ToString(), null);
                        fragment.Items.Add(new Span(SpanKind.Picture, picture, position, position + 1));
                        break;
                    case "control":
                        ReadContent(document, element, fragment, ref paragraphStart, bookmarks);
                        var control = new ContentControlClass((string)element.Attribute("id"))
                        {
                            Title = (string)element.Attribute("title") ?? string.Empty,
                            LockContents = (bool?)element.Attribute("lockContents") ?? false,
                            LockContentControl = (bool?)element.Attribute("lockControl") ?? false
                        };
                        fragment.Items.Add(new Span(SpanKind.Control, control, position, fragment.Text.Length));
                        break;
                    case "table":
                        var rows = element.Elements("row").ToList();
                        var columns = (int?)element.Attribute("columns") ?? rows.Select(r => r.Elements("cell").Count()).DefaultIfEmpty(1).Max();
                        foreach (var row in rows)
                        {
                            var cells = row.Elements("cell").ToList();
                            for (var i = 0; i < columns; i++)
                            {
                                if (i < cells.Count)
                                {
                                    ReadContent(document, cells[i], fragment, ref paragraphStart, bookmarks);
                                }
                                fragment.Append(Story.CellMark.ToString(), null);
                                paragraphStart = fragment.Text.Length;
                            }
                            fragment.Append(Story.CellMark.ToString(), null);
                            paragraphStart = fragment.Text.Length;
                        }
                        fragment.Items.Add(new Span(SpanKind.Table, columns, position, fragment.Text.Length));
                        break;
                    case "shape":
                        var shape = new ShapeClass(document, null)
                        {
                            Name = (string)element.Attribute("name") ?? "Shape " + document.NextId(),
                            Type = Enum.TryParse((string)element.Attribute("type"), out MsoShapeType shapeType) ? shapeType : MsoShapeType.msoAutoShape,
                            AutoShapeType = Enum.TryParse((string)element.Attribute("autoShapeType"), out MsoAutoShapeType autoShapeType) ? autoShapeType : MsoAutoShapeType.msoShapeRectangle,
                            AlternativeText = (string)element.Attribute("alt") ?? string.Empty,
                            Width = (float?)element.Attribute("width") ?? 72,
                            Height = (float?)element.Attribute("height") ?? 72,
                            PictureFile = (string)element.Attribute("picture"),
                            LineVisible = (bool?)element.Attribute("lineVisible") ?? true ? MsoTriState.msoTrue : MsoTriState.msoFalse,
                            Weight = (float?)element.Attribute("lineWeight") ?? 0.75f
                        };
                        shape.Visible = (bool?)element.Attribute("visible") ?? true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                        LoadStory(shape.Frame.Story, ReadContent(document, element));
                        fragment.Shapes.Add(shape);
                        break;
                }
            }
        }

        private static StyleClass StyleNamed(DocumentClass document, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return document.StyleList.Find(name) ?? document.StyleList.Add(name, WdStyleType.wdStyleTypeParagraph);
        }

        private static ListTemplateClass ListNamed(DocumentClass document, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (!document.ListTemplates.TryGetValue(name, out var list))
            {
                list = new ListTemplateClass { Name = name };
                document.ListTemplates[name] = list;
            }
            return list;
        }

        #endregion

        #region Writing

        private static void WriteContent(XElement container, DocumentClass document, Fragment content, List<ShapeClass> shapes)
        {
            var text = content.Text.ToString();
            var stack = new Stack<XElement>();
            stack.Push(container);
            var run = new StringBuilder();
            var tables = new Stack<Tuple<Span, int>>();
            void Flush()
            {
                if (run.Length > 0)
                {
                    stack.Peek().Add(new XText(run.ToString()));
                    run.Clear();
                }
            }
            void Open(XElement element)
            {
                Flush();
                stack.Peek().Add(element);
                stack.Push(element);
            }
            void Close(string name)
            {
                Flush();
                if (stack.Count > 1 && stack.Peek().Name == name)
                {
                    stack.Pop();
                }
            }
            var items = content.Items;
            for (var i = 0; i <= text.Length; i++)
            {
                foreach (var bookmark in items.Where(s => s.Kind == SpanKind.Bookmark && s.End == i && s.Start != i))
                {
                    Flush();
                    stack.Peek().Add(new XElement("bookmarkEnd", new XAttribute("name", BookmarkName(bookmark))));
                }
                foreach (var unused in items.Where(s => s.Kind == SpanKind.Control && s.End == i && s.Start != i))
                {
                    Close("control");
                }
                if (i == text.Length)
                {
                    break;
                }
                foreach (var table in items.Where(s => s.Kind == SpanKind.Table && s.Start == i))
                {
                    var columns = table.Owner as int? ?? ((TableClass)table.Owner).Columns;
                    Open(new XElement("table", new XAttribute("columns", columns)));
                    Open(new XElement("row"));
                    Open(new XElement("cell"));
                    tables.Push(Tuple.Create(table, 0));
                }
                foreach (var control in items.Where(s => s.Kind == SpanKind.Control && s.Start == i).OrderByDescending(s => s.End))
                {
                    var owner = (ContentControlClass)control.Owner;
                    Open(new XElement("control", new XAttribute("id", owner.ID ?? string.Empty), new XAttribute("title", owner.Title), new XAttribute("lockContents", owner.LockContents), new XAttribute("lockControl", owner.LockContentControl)));
                    if (control.Start == control.End)
                    {
                        Close("control");
                    }
                }
                foreach (var bookmark in items.Where(s => s.Kind == SpanKind.Bookmark && s.Start == i))
                {
                    Flush();
                    stack.Peek().Add(new XElement("bookmarkStart", new XAttribute("name", BookmarkName(bookmark))));
                    if (bookmark.End == i)
                    {
                        stack.Peek().Add(new XElement("bookmarkEnd", new XAttribute("name", BookmarkName(bookmark))));
                    }
                }
                var c = text[i];
                var props = content.Props[i];
                switch (c)
                {
                    case Story.FieldBegin:
                        var field = items.FirstOrDefault(s => s.Kind == SpanKind.Field && s.Start == i);
                        var separator = SeparatorOf(text, i);
                        Open(new XElement("field", new XAttribute("code", text.Substring(i + 1, separator - i - 1)), new XAttribute("locked", field?.Owner as bool? ?? (field?.Owner as FieldClass)?.Locked ?? false)));
                        i = text[separator] == Story.FieldSeparator ? separator : separator - 1;
                        break;
                    case Story.FieldEnd:
                        Close("field");
                        break;
                    case Story.ParagraphMark:
                        Flush();
                        var style = document.StyleOf(props);
                        var list = props.List as ListTemplateClass;
                        stack.Peek().Add(new XElement("p", style == document.StyleList.Normal ? null : new XAttribute("style", style.NameLocal),
                            list == null ? null : new XAttribute("list", list.Name ?? string.Empty), props.Restart ? new XAttribute("restart", true) : null));
                        break;
                    case Story.SectionMark:
                        Flush();
                        stack.Peek().Add(new XElement("sectionBreak"));
                        break;
                    case Story.PictureMark:
                        var picture = items.FirstOrDefault(s => s.Kind == SpanKind.Picture && s.Start == i)?.Owner as InlineShapeClass;
                        if (picture != null)
                        {
                            Flush();
                            stack.Peek().Add(new XElement("picture", new XAttribute("source", picture.Source ?? string.Empty), new XAttribute("alt", picture.AlternativeText),
                                new XAttribute("width", picture.Width), new XAttribute("height", picture.Height), new XAttribute("lockAspectRatio", picture.LockAspectRatio != MsoTriState.msoFalse)));
                        }
                        break;
                    case Story.CellMark:
                        if (tables.Count == 0)
                        {
                            break;
                        }
                        var current = tables.Pop();
                        var cellColumns = current.Item1.Owner as int? ?? ((TableClass)current.Item1.Owner).Columns;
                        if (current.Item2 < cellColumns)
                        {
                            Close("cell");
                            tables.Push(Tuple.Create(current.Item1, current.Item2 + 1));
                            if (current.Item2 + 1 < cellColumns)
                            {
                                Open(new XElement("cell"));
                            }
                        }
                        else
                        {
                            Close("row");
                            if (i + 1 < current.Item1.End)
                            {
                                Open(new XElement("row"));
                                Open(new XElement("cell"));
                                tables.Push(Tuple.Create(current.Item1, 0));
                            }
                            else
                            {
                                Close("table");
                            }
                        }
                        break;
                    default:
                        if (XmlConvert.IsXmlChar(c) && (c >= ' ' || c == '\t'))
                        {
                            run.Append(c);
                        }
                        break;
                }
            }
            Flush();
            foreach (var shape in shapes)
            {
                var element = new XElement("shape", new XAttribute("name", shape.Name ?? string.Empty), new XAttribute("type", shape.Type), new XAttribute("autoShapeType", shape.AutoShapeType),
                    new XAttribute("visible", shape.Visible != MsoTriState.msoFalse), new XAttribute("alt", shape.AlternativeText), new XAttribute("width", shape.Width), new XAttribute("height", shape.Height),
                    shape.PictureFile == null ? null : new XAttribute("picture", shape.PictureFile), new XAttribute("lineVisible", shape.LineVisible != MsoTriState.msoFalse), new XAttribute("lineWeight", shape.Weight));
                var frame = shape.Frame.Story;
                WriteContent(element, document, frame.Extract(0, frame.Length), new List<ShapeClass>());
                container.Add(element);
            }
        }

        private static string BookmarkName(Span bookmark)
        {
            return bookmark.Owner as string ?? ((BookmarkClass)bookmark.Owner).Name;
        }

        /// <summary>
        /// The field separator of the field beginning at start, else its end mark.
        /// </summary>
        private static int SeparatorOf(string text, int start)
        {
            var depth = 0;
            for (var i = start + 1; i < text.Length; i++)
            {
                if (text[i] == Story.FieldBegin)
                {
                    depth++;
                }
                else if (text[i] == Story.FieldEnd && depth-- == 0)
                {
                    return i;
                }
                else if (text[i] == Story.FieldSeparator && depth == 0)
                {
                    return i;
                }
            }
            return text.Length - 1;
        }

        #endregion
    }

    /// <summary>
    /// The system clipboard as the stand-in reads and writes it: copies go there as text and in
    /// the stand-in's format (and are kept here, for when there is no system clipboard); pasting
    /// takes the stand-in's format, else a picture, else text.
    /// </summary>
    internal sealed class WordClipboard
    {
        private Fragment _copied;
        private string _copiedText;

        internal bool HasContent()
        {
            try
            {
                var data = System.Windows.Forms.Clipboard.GetDataObject();
                return data != null && data.GetFormats().Length > 0;
            }
            catch (Exception)
            {
                return _copied != null;
            }
        }

        internal void Copy(DocumentClass document, Fragment fragment, string text)
        {
            _copied = fragment;
            _copiedText = text;
            try
            {
                var data = new System.Windows.Forms.DataObject();
                data.SetData(System.Windows.Forms.DataFormats.UnicodeText, text);
                data.SetData(WordDocumentFile.ClipboardFormat, WordDocumentFile.Write(document, fragment));
                System.Windows.Forms.Clipboard.SetDataObject(data, true);
            }
            catch (Exception)
            {
            }
        }

        internal Fragment Read(DocumentClass document, bool textOnly)
        {
            try
            {
                var data = System.Windows.Forms.Clipboard.GetDataObject();
                if (data != null)
                {
                    if (!textOnly && data.GetDataPresent(WordDocumentFile.ClipboardFormat))
                    {
                        return WordDocumentFile.ReadBody(document.App, ClipboardContent.AsText(data.GetData(WordDocumentFile.ClipboardFormat)), true);
                    }
                    var image = data.GetData(System.Windows.Forms.DataFormats.Bitmap) as System.Drawing.Image ?? (data.GetData("PNG") is Stream stream ? System.Drawing.Image.FromStream(stream) : null);
                    if (!textOnly && image != null)
                    {
                        return Picture(image);
                    }
                    if (data.GetDataPresent(System.Windows.Forms.DataFormats.UnicodeText))
                    {
                        return Text(ClipboardContent.Text());
                    }
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return textOnly && _copiedText != null ? Text(_copiedText) : _copied;
        }

        private static Fragment Text(string text)
        {
            var fragment = new Fragment();
            fragment.Append(text.Replace("\r\n", "\r").Replace('\n', Story.ParagraphMark), null);
            return fragment;
        }

        private static Fragment Picture(System.Drawing.Image image)
        {
            var fileName = Path.Combine(Path.GetTempPath(), "WordClipboard_" + Guid.NewGuid().ToString("N") + ".png");
            image.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            var fragment = new Fragment();
            fragment.Append(Story.PictureMark.ToString(), null);
            fragment.Items.Add(new Span(SpanKind.Picture, new InlineShapeClass { Source = fileName, Width = image.Width * 72f / image.HorizontalResolution, Height = image.Height * 72f / image.VerticalResolution }, 0, 1));
            return fragment;
        }
    }
}
