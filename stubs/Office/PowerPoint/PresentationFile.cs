// Stand-in for Microsoft PowerPoint's interop library (Microsoft.Office.Interop.PowerPoint): the stand-in's presentation file, clipboard packages and exports.
//
// A presentation file is UTF-8 XML (attributes and elements are all optional unless marked *):
//
//   <presentation slideWidth="960" slideHeight="540" language="1033">      sizes in points, language an LCID
//     <builtInProperties> and <customProperties>:
//       <property name="*" type="msoPropertyTypeString|Number|Boolean|Date|Float" [linkSource=""]>value</property>
//     <contentTypeProperties> <property name="*" readOnly="false">value</property> </contentTypeProperties>
//     <tags> <tag name="*">value</tag> </tags>
//     <design name="*">                                                     one per design, the first is the slide master
//       <master>PAGE</master>
//       <layout name="*" matchingName="(name)" type="ppLayoutTitle|ppLayoutText|ppLayoutCustom">PAGE</layout>
//     </design>
//     <notesMaster>PAGE</notesMaster> <handoutMaster>PAGE</handoutMaster>
//     <slide design="(first)" layout="(first)">PAGE <notes>PAGE</notes></slide>
//   </presentation>
//
//   PAGE = any number of
//     <headerFooter kind="Footer|DateAndTime|SlideNumber|Header" visible="false" useFormat="true">text</headerFooter>
//     <shape name="" type="msoAutoShape|msoTextBox|msoPicture" placeholder="ppPlaceholderTitle|..."
//            left="0" top="0" width="0" height="0" visible="true" lockAspectRatio="false" alt="">
//       <text language="LCID">plain text with <slideNumber/> fields</text>     no text element: no text frame
//       <picture>base64 of the picture shown</picture> <fill>base64 of the fill picture</fill>
//     </shape>
//     A shape with a placeholder attribute is a placeholder of that type. A slide's placeholders
//     follow its layout's; a slide without <notes> gets an empty notes placeholder.
//
// The clipboard packages ("PowerPoint 14.0 Slides Package" for slides and layouts, "Art::GVML ClipFormat"
// for shapes) are the same XML, holding just what was copied. Exports (PDF, XPS, pictures, RTF)
// are plain text: the presentation's name, then per slide its number, layout and the shapes' text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PresentationFile
    {
        internal const string SlidesFormat = "PowerPoint 14.0 Slides Package";
        internal const string ShapesFormat = "Art::GVML ClipFormat";

        /// <summary>
        /// The default theme here has just two layouts, whereas PowerPoint's built-in Office Theme
        /// comes with eleven (Title Slide, Title and Content, Section Header, Two Content,
        /// Comparison, Title Only, Blank and others).
        /// </summary>
        private const string DefaultPresentation =
            "<presentation><design name='Office Theme'>" +
            "<master><shape name='Title Placeholder 1' placeholder='ppPlaceholderTitle' left='66' top='29' width='828' height='105'><text/></shape>" +
            "<shape name='Text Placeholder 2' placeholder='ppPlaceholderBody' left='66' top='144' width='828' height='343'><text/></shape></master>" +
            "<layout name='Title Slide' type='ppLayoutTitle'><shape name='Title 1' placeholder='ppPlaceholderCenterTitle' left='120' top='88' width='720' height='188'><text/></shape>" +
            "<shape name='Subtitle 2' placeholder='ppPlaceholderSubtitle' left='120' top='284' width='720' height='130'><text/></shape></layout>" +
            "<layout name='Title and Content' type='ppLayoutText'><shape name='Title 1' placeholder='ppPlaceholderTitle' left='66' top='29' width='828' height='105'><text/></shape>" +
            "<shape name='Content Placeholder 2' placeholder='ppPlaceholderObject' left='66' top='144' width='828' height='343'><text/></shape></layout>" +
            "</design></presentation>";

        internal static bool IsPresentationFormat(PpSaveAsFileType format)
        {
            switch (format)
            {
                case PpSaveAsFileType.ppSaveAsDefault:
                case PpSaveAsFileType.ppSaveAsPresentation:
                case PpSaveAsFileType.ppSaveAsTemplate:
                case PpSaveAsFileType.ppSaveAsOpenXMLPresentation:
                case PpSaveAsFileType.ppSaveAsOpenXMLPresentationMacroEnabled:
                case PpSaveAsFileType.ppSaveAsOpenXMLTemplate:
                case PpSaveAsFileType.ppSaveAsOpenXMLTemplateMacroEnabled:
                case PpSaveAsFileType.ppSaveAsOpenDocumentPresentation:
                    return true;
                default:
                    return false;
            }
        }

        #region Files

        internal static PresentationClass CreateDefault(ApplicationClass application, string name)
        {
            var presentation = Load(application, XElement.Parse(DefaultPresentation), name);
            presentation.SetFile(null, true);
            return presentation;
        }

        internal static PresentationClass Read(ApplicationClass application, string fileName, string name = null)
        {
            if (!File.Exists(fileName))
            {
                throw new COMException("The file " + fileName + " was not found.");
            }
            XDocument document;
            try
            {
                document = XDocument.Load(fileName, LoadOptions.PreserveWhitespace);
            }
            catch (Exception e)
            {
                throw new COMException("The file " + fileName + " is not a presentation: " + e.Message);
            }
            return Load(application, document.Root, name ?? Path.GetFileName(fileName));
        }

        internal static void Write(PresentationClass presentation, string fileName)
        {
            // In this stub the output is always plain XML. PowerPoint itself writes a zipped Open
            // XML package for .pptx files.
            ToXml(presentation, presentation.SlideList, d => true, l => true, null).Save(fileName);
        }

        internal static void WriteRendition(PresentationClass presentation, string fileName)
        {
            var text = new StringBuilder();
            text.AppendLine(presentation.Name);
            foreach (var slide in presentation.SlideList)
            {
                text.AppendLine();
                text.AppendLine("Slide " + slide.SlideIndex + " (" + slide.LayoutPage.Name + ")");
                foreach (var shape in slide.ShapeList.List.Where(s => s.Visible != MsoTriState.msoFalse && (s.Picture != null || s.Text?.Render().Length > 0)))
                {
                    text.AppendLine(shape.Picture != null ? "[" + shape.Name + "]" : shape.Text.Render());
                }
            }
            File.WriteAllText(fileName, text.ToString());
        }

        #endregion

        #region Copies and the clipboard

        internal static DesignClass CopyDesign(DesignClass design, PresentationClass target, string name)
        {
            return ReadDesign(target, DesignXml(design, l => true), name);
        }

        internal static CustomLayoutClass CopyLayout(CustomLayoutClass layout, MasterClass master, string name)
        {
            return ReadLayout(master, LayoutXml(layout), name);
        }

        internal static SlideClass CopySlide(SlideClass slide, PresentationClass target, CustomLayoutClass layout)
        {
            return ReadSlide(target, SlideXml(slide, null), layout);
        }

        /// <summary>
        /// Puts a package of the given slides and the designs and layouts chosen on the clipboard.
        /// </summary>
        internal static void ToClipboard(string format, PresentationClass presentation, IEnumerable<SlideClass> slides, Func<CustomLayoutClass, bool> layouts)
        {
            var package = ToXml(presentation, slides, d => d.Master.Layouts.Any(layouts), layouts, null);
            var data = new MemoryStream();
            package.Save(data);
            Clipboard.SetData(format, new MemoryStream(data.ToArray()));
        }

        internal static void ShapesToClipboard(SlideClass slide, IList<ShapeClass> shapes)
        {
            var package = ToXml(slide.Presentation, new[] { slide }, d => d == slide.DesignModel, l => l == slide.LayoutPage, shapes.Contains);
            var data = new MemoryStream();
            package.Save(data);
            Clipboard.SetData(ShapesFormat, new MemoryStream(data.ToArray()));
        }

        internal static PresentationClass FromClipboard(ApplicationClass application, string format)
        {
            var data = Clipboard.GetData(format);
            var bytes = data is MemoryStream stream ? stream.ToArray() : data as byte[] ?? (data is string text ? Encoding.UTF8.GetBytes(text) : null);
            if (bytes == null)
            {
                throw new COMException("The clipboard holds nothing of " + format + ".");
            }
            return Load(application, XDocument.Load(new MemoryStream(bytes), LoadOptions.PreserveWhitespace).Root, "Clipboard");
        }

        /// <summary>
        /// Adds the shapes on the clipboard to a slide; a name that is taken gets the next free number.
        /// </summary>
        internal static void ShapesFromClipboard(SlideClass slide)
        {
            var source = FromClipboard(slide.Presentation.Application, ShapesFormat);
            foreach (var shape in source.SlideList.SelectMany(s => s.ShapeList.List))
            {
                var copy = ReadShape(slide.ShapeList, ShapeXml(shape));
                if (slide.ShapeList.List.Any(s => s.Name == copy.Name))
                {
                    copy.Name = slide.NewShapeName(Regex.Replace(copy.Name, @"\s+\d+$", string.Empty));
                }
                slide.ShapeList.List.Add(copy);
            }
            slide.Presentation.Touch();
        }

        internal static void AddTextBox(SlideClass slide, string text)
        {
            var shape = new ShapeClass(slide.ShapeList, slide.NewShapeName("TextBox"), MsoShapeType.msoTextBox, null);
            shape.Text = new TextFrameClass(slide.Presentation.DefaultLanguageID) { Shape = shape };
            shape.Text.Pieces.Add(text);
            var pageSetup = slide.Presentation.PageSetup;
            shape.SetBounds(pageSetup.SlideWidth / 4, pageSetup.SlideHeight / 2 - 20, pageSetup.SlideWidth / 2, 40);
            slide.ShapeList.List.Add(shape);
            slide.Presentation.Touch();
        }

        #endregion

        #region Writing

        private static XElement ToXml(PresentationClass presentation, IEnumerable<SlideClass> slides, Func<DesignClass, bool> designs, Func<CustomLayoutClass, bool> layouts, Func<ShapeClass, bool> shapes)
        {
            return new XElement("presentation",
                new XAttribute("slideWidth", presentation.PageSetup.SlideWidth),
                new XAttribute("slideHeight", presentation.PageSetup.SlideHeight),
                new XAttribute("language", (int)presentation.DefaultLanguageID),
                presentation.BuiltIn.ToXml("builtInProperties"),
                presentation.Custom.ToXml("customProperties"),
                new XElement("contentTypeProperties", presentation.ContentType.Cast<MetaPropertyClass>().Select(p => new XElement("property",
                    new XAttribute("name", p.Name),
                    new XAttribute("readOnly", p.IsReadOnly),
                    Convert.ToString(p.Value, CultureInfo.InvariantCulture)))),
                new XElement("tags", ((TagsClass)presentation.Tags).List.Select(t => new XElement("tag", new XAttribute("name", t.Key), t.Value))),
                presentation.DesignList.Where(designs).Select(d => DesignXml(d, layouts)),
                PageXml("notesMaster", presentation.NotesMasterPage, null),
                PageXml("handoutMaster", presentation.HandoutMasterPage, null),
                slides.Select(s => SlideXml(s, shapes)));
        }

        private static XElement DesignXml(DesignClass design, Func<CustomLayoutClass, bool> layouts)
        {
            return new XElement("design",
                new XAttribute("name", design.Name),
                PageXml("master", design.Master, null),
                design.Master.Layouts.Where(layouts).Select(LayoutXml));
        }

        private static XElement LayoutXml(CustomLayoutClass layout)
        {
            var element = PageXml("layout", layout, null);
            element.Add(new XAttribute("name", layout.Name), new XAttribute("matchingName", layout.MatchingName), new XAttribute("type", layout.LayoutType));
            return element;
        }

        private static XElement SlideXml(SlideClass slide, Func<ShapeClass, bool> shapes)
        {
            var element = PageXml("slide", slide, shapes);
            element.Add(new XAttribute("design", slide.DesignModel.Name), new XAttribute("layout", slide.LayoutPage.Name));
            element.Add(PageXml("notes", slide.Notes, null));
            return element;
        }

        private static XElement PageXml(string name, PageClass page, Func<ShapeClass, bool> shapes)
        {
            return new XElement(name,
                ((HeadersFootersClass)page.HeadersFooters).All
                    .Where(h => h.Value.Visible == MsoTriState.msoTrue || h.Value.Text.Length > 0 || h.Value.UseFormat == MsoTriState.msoFalse)
                    .Select(h => new XElement("headerFooter",
                        new XAttribute("kind", h.Key),
                        new XAttribute("visible", h.Value.Visible == MsoTriState.msoTrue),
                        new XAttribute("useFormat", h.Value.UseFormat == MsoTriState.msoTrue),
                        h.Value.Text)),
                page.ShapeList.List.Where(shapes ?? (s => true)).Select(ShapeXml));
        }

        private static XElement ShapeXml(ShapeClass shape)
        {
            return new XElement("shape",
                new XAttribute("name", shape.Name),
                shape.PlaceholderType != null ? new XAttribute("placeholder", shape.PlaceholderType) : new XAttribute("type", shape.Type),
                new XAttribute("left", shape.Left),
                new XAttribute("top", shape.Top),
                new XAttribute("width", shape.Width),
                new XAttribute("height", shape.Height),
                shape.Visible == MsoTriState.msoFalse ? new XAttribute("visible", false) : null,
                shape.LockAspectRatio == MsoTriState.msoTrue ? new XAttribute("lockAspectRatio", true) : null,
                shape.AlternativeText.Length > 0 ? new XAttribute("alt", shape.AlternativeText) : null,
                shape.Text == null ? null : new XElement("text",
                    new XAttribute("language", (int)shape.Text.Language),
                    shape.Text.Pieces.Select(p => p is string text ? (object)new XText(text) : new XElement("slideNumber"))),
                shape.Picture == null ? null : new XElement("picture", Convert.ToBase64String(shape.Picture)),
                shape.FillPicture == null ? null : new XElement("fill", Convert.ToBase64String(shape.FillPicture)));
        }

        #endregion

        #region Reading

        private static PresentationClass Load(ApplicationClass application, XElement root, string name)
        {
            var presentation = new PresentationClass(application, name);
            var pageSetup = (PageSetupClass)presentation.PageSetup;
            pageSetup.SlideWidth = (float?)root.Attribute("slideWidth") ?? 960;
            pageSetup.SlideHeight = (float?)root.Attribute("slideHeight") ?? 540;
            presentation.DefaultLanguageID = (MsoLanguageID)((int?)root.Attribute("language") ?? (int)presentation.DefaultLanguageID);
            presentation.BuiltIn.LoadXml(root.Element("builtInProperties"));
            presentation.Custom.LoadXml(root.Element("customProperties"));
            foreach (var property in root.Element("contentTypeProperties")?.Elements("property") ?? Enumerable.Empty<XElement>())
            {
                presentation.ContentType.Add((string)property.Attribute("name"), property.Value, (bool?)property.Attribute("readOnly") ?? false);
            }
            foreach (var tag in root.Element("tags")?.Elements("tag") ?? Enumerable.Empty<XElement>())
            {
                presentation.Tags.Add((string)tag.Attribute("name"), tag.Value);
            }
            foreach (var design in root.Elements("design"))
            {
                ReadDesign(presentation, design, (string)design.Attribute("name"));
            }
            if (presentation.DesignList.Count == 0)
            {
                ReadDesign(presentation, XElement.Parse(DefaultPresentation).Element("design"), "Office Theme");
            }
            ReadPage(presentation.NotesMasterPage, root.Element("notesMaster"));
            ReadPage(presentation.HandoutMasterPage, root.Element("handoutMaster"));
            foreach (var slide in root.Elements("slide"))
            {
                var design = presentation.DesignList.FirstOrDefault(d => d.Name == (string)slide.Attribute("design")) ?? presentation.DesignList[0];
                var layout = design.Master.Layouts.FirstOrDefault(l => l.Name == (string)slide.Attribute("layout")) ?? design.Master.Layouts.FirstOrDefault()
                    ?? throw new COMException("The design " + design.Name + " has no layout for its slides.");
                presentation.SlideList.Add(ReadSlide(presentation, slide, layout));
            }
            return presentation;
        }

        private static DesignClass ReadDesign(PresentationClass presentation, XElement element, string name)
        {
            var design = new DesignClass(presentation, name);
            presentation.DesignList.Add(design);
            ReadPage(design.Master, element.Element("master"));
            foreach (var layout in element.Elements("layout"))
            {
                ReadLayout(design.Master, layout, (string)layout.Attribute("name"));
            }
            return design;
        }

        private static CustomLayoutClass ReadLayout(MasterClass master, XElement element, string name)
        {
            var layout = new CustomLayoutClass(master, name, (string)element.Attribute("matchingName") ?? (string)element.Attribute("name"),
                Parse((string)element.Attribute("type"), PpSlideLayout.ppLayoutCustom));
            master.Layouts.Add(layout);
            ReadPage(layout, element);
            return layout;
        }

        private static SlideClass ReadSlide(PresentationClass presentation, XElement element, CustomLayoutClass layout)
        {
            var slide = new SlideClass(presentation, layout);
            ReadPage(slide, element);
            var notes = element.Element("notes");
            if (notes != null)
            {
                slide.Notes.ShapeList.List.Clear();
                ReadPage(slide.Notes, notes);
            }
            return slide;
        }

        private static void ReadPage(PageClass page, XElement element)
        {
            if (element == null)
            {
                return;
            }
            var headersFooters = ((HeadersFootersClass)page.HeadersFooters).All.ToDictionary(h => h.Key, h => h.Value);
            foreach (var item in element.Elements("headerFooter"))
            {
                if (headersFooters.TryGetValue((string)item.Attribute("kind") ?? string.Empty, out var headerFooter))
                {
                    headerFooter.Visible = (bool?)item.Attribute("visible") ?? false ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    headerFooter.UseFormat = (bool?)item.Attribute("useFormat") ?? true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
                    headerFooter.Text = item.Value;
                }
            }
            foreach (var shape in element.Elements("shape"))
            {
                page.ShapeList.List.Add(ReadShape(page.ShapeList, shape));
            }
        }

        private static ShapeClass ReadShape(ShapesClass shapes, XElement element)
        {
            var placeholder = (string)element.Attribute("placeholder");
            var placeholderType = placeholder != null ? Parse(placeholder, PpPlaceholderType.ppPlaceholderObject) : (PpPlaceholderType?)null;
            var type = placeholderType != null ? MsoShapeType.msoAutoShape : Parse((string)element.Attribute("type"), MsoShapeType.msoAutoShape);
            var name = (string)element.Attribute("name") ?? shapes.Page.NewShapeName(placeholderType != null ? ShapeClass.PlaceholderKind(placeholderType.Value) : "Shape");
            var shape = new ShapeClass(shapes, name, type, placeholderType);
            shape.SetBounds((float?)element.Attribute("left") ?? 0, (float?)element.Attribute("top") ?? 0, (float?)element.Attribute("width") ?? 0, (float?)element.Attribute("height") ?? 0);
            shape.Visible = (bool?)element.Attribute("visible") ?? true ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            shape.LockAspectRatio = (bool?)element.Attribute("lockAspectRatio") ?? false ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            shape.AlternativeText = (string)element.Attribute("alt") ?? string.Empty;
            var text = element.Element("text");
            if (text != null)
            {
                shape.Text = new TextFrameClass((MsoLanguageID)((int?)text.Attribute("language") ?? (int)shapes.Page.Presentation.DefaultLanguageID)) { Shape = shape };
                foreach (var node in text.Nodes())
                {
                    if (node is XText piece)
                    {
                        shape.Text.Pieces.Add(piece.Value);
                    }
                    else if (node is XElement field && field.Name == "slideNumber")
                    {
                        shape.Text.Pieces.Add(TextFrameClass.SlideNumberField);
                    }
                }
            }
            var picture = (string)element.Element("picture");
            shape.Picture = picture != null ? Convert.FromBase64String(picture) : null;
            var fill = (string)element.Element("fill");
            shape.FillPicture = fill != null ? Convert.FromBase64String(fill) : null;
            return shape;
        }

        private static T Parse<T>(string text, T missing) where T : struct
        {
            return text != null ? (T)Enum.Parse(typeof(T), text) : missing;
        }

        #endregion
    }
}
