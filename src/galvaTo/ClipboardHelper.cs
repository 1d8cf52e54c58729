/*
 * Wraps Windows Forms clipboard calls in retry loops. Each operation repeats until it succeeds or
 * the shared Timeout elapses, pumping messages and sleeping between failed attempts. SetData
 * clears first, then stores the bytes, then polls until the format is reported present.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace galvato
{
    public static class ClipboardHelper
    {
        #region Fields

        public const string FormatOfficeArt = "Art::GVML ClipFormat";
        public const string FormatPng = "PNG";
        public const string FormatSlidePackage = "PowerPoint 14.0 Slides Package";

        /// <summary>
        /// This is a public static field, so changing it alters the time limit of every method
        /// here.
        /// </summary>
        public static TimeSpan Timeout = TimeSpan.FromSeconds(2.5);

        private const int RetryDelay = 50;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns true on the first clear that does not throw, and false only if every attempt
        /// until Timeout threw.
        /// </summary>
        public static bool Clear()
        {
            var start = DateTime.UtcNow;
            while (DateTime.UtcNow < start + Timeout)
            {
                try
                {
                    Clipboard.Clear();
                    return true;
                }
                catch
                {
                    Application.DoEvents();
                    Thread.Sleep(RetryDelay);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if any listed format is present, and false for an empty list.
        /// </summary>
        public static bool ContainsData(params string[] format)
        {
            return format.Any(Clipboard.ContainsData);
        }

        /// <summary>
        /// The data goes on as a MemoryStream under the given format name. False comes back if the
        /// clear, the set or the check that follows does not succeed in time.
        /// </summary>
        public static bool SetData(string format, byte[] data)
        {
            if (Clear())
            {
                var start = DateTime.UtcNow;
                var success = false;
                var dataToSet = new MemoryStream(data);
                while (!success && DateTime.UtcNow < start + Timeout)
                {
                    try
                    {
                        Clipboard.SetData(format, dataToSet);
                        success = true;
                    }
                    catch
                    {
                        Application.DoEvents();
                        Thread.Sleep(RetryDelay);
                    }
                }

                // A successful set is confirmed by reading back whether the format is present, for
                // up to another full Timeout.
                if (success)
                {
                    start = DateTime.UtcNow;
                    while (DateTime.UtcNow < start + Timeout)
                    {
                        try
                        {
                            if (Clipboard.ContainsData(format))
                            {
                                return true;
                            }
                        }
                        catch { }
                        // Exceptions from the presence check are swallowed here, so the loop waits
                        // and tries again until the deadline.
                        Application.DoEvents();
                        Thread.Sleep(RetryDelay);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Polls until any of the formats is present or Timeout passes. It returns false at the
        /// deadline.
        /// </summary>
        public static bool WaitForData(params string[] format)
        {
            var start = DateTime.UtcNow;
            var success = false;
            while (!success && DateTime.UtcNow < start + Timeout)
            {
                try
                {
                    if (ClipboardHelper.ContainsData(format))
                    {
                        success = true;
                    }
                }
                catch
                {
                    Application.DoEvents();
                    Thread.Sleep(RetryDelay);
                }
            }
            return success;
        }

        #endregion Methods
    }
}
