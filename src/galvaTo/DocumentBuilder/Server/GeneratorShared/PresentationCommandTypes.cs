using System;

namespace galvato.DocumentBuilder.Server.GeneratorShared
{
    /// <summary>
    /// Which slides a DeleteSlideByLayout command deletes.
    /// </summary>
    public enum DeleteSlideByLayoutMode
    {
        All,
        First,
        Last
    }

    /// <summary>
    /// Which matching slide a GotoSlideByLayout command shows; any positive number is the 1-based
    /// position among the matching slides.
    /// </summary>
    public enum GotoSlideLayoutMode
    {
        First = 0,
        Last = -1
    }

    /// <summary>
    /// A header or footer object of slides, notes and handouts.
    /// </summary>
    public enum HeaderFooterObject
    {
        Footer,
        Header,
        DateAndTime,
        SlideNumber
    }

    /// <summary>
    /// Where an InsertSlide command inserts the slide.
    /// </summary>
    public enum InsertSlideMode
    {
        AfterCurrentSlide,
        BeforeCurrentSlide,
        First,
        Last,
        Custom
    }

    /// <summary>
    /// The parts of a presentation whose shapes a command changes; several can be combined.
    /// </summary>
    [Flags]
    public enum ObjectLocation
    {
        CurrentSlide = 1,
        TitleSlide = 2,
        Slides = 4,
        SlideMaster = 8,
        HandoutMaster = 16,
        NotesMaster = 32,
        Designs = 64,
        SlidePlaceholders = 128
    }

    /// <summary>
    /// A placeholder type; the numbers are PowerPoint's placeholder type numbers, to which
    /// SetPlaceholderText converts it.
    /// </summary>
    public enum PlaceholderType
    {
    }

    /// <summary>
    /// The masters and the current slide whose shapes SetShapeText changes; several can be
    /// combined.
    /// </summary>
    [Flags]
    public enum ShapeLocation
    {
        CurrentSlide = 1,
        SlideMaster = 2,
        TitleMaster = 4,
        HandoutMaster = 8,
        NotesMaster = 16
    }

    /// <summary>
    /// The layout of a slide an InsertSlide command inserts; other values give a text slide.
    /// </summary>
    public enum SlideLayout
    {
        Title
    }
}
