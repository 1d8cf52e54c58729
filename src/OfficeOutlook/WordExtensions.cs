using Microsoft.Office.Interop.Word;

namespace galvato.MicrosoftOfficeAddin.OfficeOutlook;

public static partial class WordExtensions
{
    /// <summary>
    /// Add new bookmark to range.
    /// </summary>
    /// <param name="bookmarks">Bookmarks</param>
    /// <param name="name">Name</param>
    /// <param name="range">Range</param>
    public static void AddBookmark(this Bookmarks bookmarks, string name, Range range = null)
    {
        // A null range lets Word place the bookmark at its default location.
        if (bookmarks is null || string.IsNullOrEmpty(name))
            return;

        Microsoft.Office.Interop.Word.Bookmark bookmark = null;

        try
        {
            bookmark = bookmarks.Add(name, range);
        }
        finally
        {
            // Releases the bookmark even if Add throws; the wrapper is not kept.
            bookmark.TryReleaseComObject();
        }
    }

    /// <summary>
    /// Clears the range.
    /// </summary>
    /// <param name="bookmarks">Bookmarks</param>
    /// <param name="name">Name</param>
    public static void ClearBookmark(this Bookmarks bookmarks, string name) =>
        bookmarks.ClearBookmark(name, false);

    /// <summary>
    /// Clears the range.
    /// </summary>
    /// <param name="bookmarks">Bookmarks</param>
    /// <param name="name">Name</param>
    /// <param name="selectRangeAfterClear">SelectRangeAfterClear</param>
    public static void ClearBookmark(this Bookmarks bookmarks, string name, bool selectRangeAfterClear)
    {
        // Deletes the bookmark's content; with selectRangeAfterClear the now empty range is
        // selected for typing.
        Range range = null;

        try
        {
            range = bookmarks.GetRange(name);
            if (range is null)
                return;

            range.Delete();

            if (selectRangeAfterClear)
                range.Select();
        }
        finally
        {
            range.TryReleaseComObject();
        }
    }

    /// <summary>
    /// Remove bookmark from document.
    /// </summary>
    /// <param name="bookmarks">Bookmarks</param>
    /// <param name="name">Name</param>
    public static void DeleteBookmark(this Bookmarks bookmarks, string name)
    {
        Microsoft.Office.Interop.Word.Bookmark bookmark = null;

        try
        {
            // A missing bookmark is a no-op rather than an error.
            bookmark = bookmarks.GetBookmark(name);
            if (bookmark is null)
                return;

            bookmark.Delete();
        }
        finally
        {
            bookmark.TryReleaseComObject();
        }
    }

    /// <summary>
    /// Return the bookmark with the name, or null when there is none; names ignore case.
    /// </summary>
    /// <param name="bookmarks">Bookmarks</param>
    /// <param name="name">Name</param>
    public static Microsoft.Office.Interop.Word.Bookmark GetBookmark(this Bookmarks bookmarks, string name)
    {
        if (bookmarks is null || string.IsNullOrEmpty(name))
            return null;

        foreach (Microsoft.Office.Interop.Word.Bookmark bookmark in bookmarks)
        {
            if (string.Equals(bookmark.Name, name, System.StringComparison.OrdinalIgnoreCase))
                return bookmark;
        }

        return null;
    }

    /// <summary>
    /// Return bookmark range.
    /// </summary>
    /// <param name="bookmarks">Bookmarks</param>
    /// <param name="name">Name</param>
    public static Range GetRange(this Bookmarks bookmarks, string name)
    {
        Microsoft.Office.Interop.Word.Bookmark bookmark = null;

        try
        {
            bookmark = bookmarks.GetBookmark(name);
            if (bookmark is null)
                return null;

            // The bookmark wrapper is released but the returned range is not; the caller must
            // release it.
            return bookmark.Range;
        }
        finally
        {
            bookmark.TryReleaseComObject();
        }
    }

    /// <summary>
    /// Selects range.
    /// </summary>
    /// <param name="bookmarks">Bookmarks</param>
    /// <param name="name">Name</param>
    public static void SelectBookmark(this Bookmarks bookmarks, string name)
    {
        Range range = null;

        try
        {
            range = bookmarks.GetRange(name);
            if (range is null)
                return;

            range.Select();
        }
        finally
        {
            range.TryReleaseComObject();
        }
    }
}
