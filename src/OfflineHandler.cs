/*
 * Lets a document be started from template files in the configured offline template folder.
 * GetTemplates keeps files whose extension the host dispatcher supports and adds one associated
 * icon per extension to a 32x32 image list. It returns entries whose ImageKey points at that icon.
 * CreateDocument opens a new document from a chosen entry and, in Word, applies further setup. The
 * image list lives as long as the handler and only grows across calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    [ComVisible(false)]
    internal class OfficeAddinOfflineHandler
    {
        private ImageList _largeImageList;
        private OfficeAddin _officeAddin;

        public OfficeAddinOfflineHandler(OfficeAddin officeAddin)
        {
            this._largeImageList = new ImageList();
            this._largeImageList.ColorDepth = ColorDepth.Depth32Bit;
            this._largeImageList.ImageSize = new Size(32, 32);
            this._officeAddin = officeAddin;
        }

        public ImageList LargeImageList => this._largeImageList;

        public bool CreateDocument(OfficeAddinOfflineTemplate template)
        {
            // The new document is created from the template path before any Word-specific steps
            // run.
            this._officeAddin.DefaultDispatcher.New(template.FullName);

            if (this._officeAddin.IsWord)
            {
                // set compatibility mode to the current Word version if >= Word 2010
                if (this._officeAddin.DefaultDispatcher.IsOfficeVersion(OfficeVersion.Office2010, true))
                {
                    ((dynamic)this._officeAddin.WordDispatcher.Document).SetCompatibilityMode(65535);
                }

                // attach styles
                object oTemplate = null;
                this._officeAddin.WordDispatcher.Document.AttachedTemplate = oTemplate;

                this._officeAddin.WordDispatcher.GotoBookmark("dpStart");
            }
            // Returns true on every path that completes; failures surface as exceptions from the
            // dispatcher calls.
            return true;
        }

        public IEnumerable<OfficeAddinOfflineTemplate> GetTemplates()
        {
            // The folder path is read from settings on each call.
            DirectoryInfo templateDirectoryInfo = new DirectoryInfo(OfficeAddinSettings.FolderOfflineTemplates);

            // get valid extensions
            IEnumerable<string> validExtensions = this._officeAddin.DefaultDispatcher.GetSupportedTemplateExtensions();

            if (templateDirectoryInfo.Exists)
            {
                // get a list of all valid files
                IEnumerable<FileInfo> validFileInfos = templateDirectoryInfo.GetFiles("*")
                    .Where(f => validExtensions.Contains(f.Extension) && !f.Name.StartsWith("~") && !f.Attributes.HasFlag(FileAttributes.Hidden));

                // prepare icons by getting the first icon of each extension
                foreach (FileInfo fileInfo in validFileInfos.GroupBy(f => f.Extension).Select(f => f.First()))
                {
                    // The key check keeps repeated calls from adding a second image for an
                    // extension already in the persistent list.
                    if (!this._largeImageList.Images.ContainsKey(fileInfo.Extension))
                    {
                        this._largeImageList.Images.Add(fileInfo.Extension, Icon.ExtractAssociatedIcon(fileInfo.FullName));
                    }
                }

                // return all valid files as OfficeAddinOfflineTemplate object
                return validFileInfos
                    .Select(f => new OfficeAddinOfflineTemplate()
                    {
                        DisplayName = Path.GetFileNameWithoutExtension(f.Name),
                        FullName = f.FullName,
                        ImageKey = f.Extension
                    })
                    .OrderBy(f => f.DisplayName);
            }

            // default response
            return new OfficeAddinOfflineTemplate[0];
        }
    }

    [ComVisible(false)]
    public class OfficeAddinOfflineTemplate
    {
        public string DisplayName { get; set; }

        public string FullName { get; set; }

        public string ImageKey { get; set; }

        public override string ToString()
        {
            // List controls that display items through ToString show the display name.
            return this.DisplayName;
        }
    }
}
