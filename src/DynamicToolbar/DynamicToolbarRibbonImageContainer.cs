/*
 * Collects toolbar images keyed by id, ignoring case, from two sources: system icons passed in
 * directly and files read from a folder. Folder files are filtered by extension and name, then
 * decoded according to their leading bytes rather than their extension, and files that fail are
 * skipped silently. Ids loaded from files are also recorded as custom, and GetImage uses that
 * record to decide whether to serve a _Dark variant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace galvato.MicrosoftOfficeAddin.DynamicToolbar
{
	public class DynamicToolbarRibbonImageContainer
	{
		/// <summary>
		/// Holds the ids that came from files. System ids never enter this set, so GetImage treats
		/// them differently.
		/// </summary>
		private readonly HashSet<string> _customImages = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, object> _images = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		private static readonly byte[] IcoFileSignature = new byte[]
		                                                      {
			                                                      0,
			                                                      0,
			                                                      1,
			                                                      0
		                                                      };

		private static readonly byte[] PngFileSignature = new byte[]
		                                                      {
			                                                      0x89,
			                                                      0x50,
			                                                      0x4E,
			                                                      0x47,
			                                                      0x0D,
			                                                      0x0A,
			                                                      0x1A,
			                                                      0x0A
		                                                      };

		/// <summary>
		/// A missing folder adds nothing. A file whose id is already present replaces the earlier
		/// image.
		/// </summary>
		public void AddCustomFromPath(string path)
		{
			var root = new DirectoryInfo(path);

			if (root.Exists)
			{
				foreach (var file in root.GetFiles())
				{
					if (TryLoadImage(file, out var id, out var image))
					{
						AddCustomImage(id, image);
					}
				}
			}
		}

		public void AddSystemImage(string id, System.Drawing.Icon image)
		{
			AddImage(id, image);
		}

		public object GetImage(string id, bool allowDarkImages)
		{
			if (allowDarkImages)
			{
				var darkImageKey = $"{id}_Dark";

				// The dark key is chosen when both the id and its _Dark form were loaded from
				// files, or when the id is not custom at all. For example, a custom Save without a
				// custom Save_Dark returns Save. A system id always goes to its _Dark entry, which
				// throws KeyNotFoundException if none was added.
				if ((_customImages.Contains(id) && _customImages.Contains(darkImageKey)) ||
				    !_customImages.Contains(id))
				{
					return _images[darkImageKey];
				}
			}

			return _images[id];
		}

		public bool HasImage(string id)
		{
			return _images.ContainsKey(id);
		}

		private void AddCustomImage(string id, object image)
		{
			_customImages.Add(id);

			AddImage(id, image);
		}

		private void AddImage(string id, object image)
		{
			_images[id] = image;
		}

		private bool HasFileSignature(byte[] imageData, byte[] fileSignature)
		{
			// The data must be strictly longer than the signature, so a file holding only the
			// signature bytes is rejected.
			return imageData.Length > fileSignature.Length && imageData.Take(fileSignature.Length).SequenceEqual(fileSignature);
		}

		private bool IsValidFileType(FileInfo fileInfo, out string id)
		{
			id = Path.GetFileNameWithoutExtension(fileInfo.Name);

			var isIcon = string.Equals(fileInfo.Extension, ".ico", StringComparison.OrdinalIgnoreCase);
			var isPng = string.Equals(fileInfo.Extension, ".png", StringComparison.OrdinalIgnoreCase);

			// The id keeps the size suffix, so Save_16.png is stored as Save_16. ICO files are
			// accepted under any name.
			if (isPng)
			{
				// Only PNG icon sizes 16 and 32 are supported
				isPng = id.EndsWith("_16") || id.EndsWith("_32");
			}

			// ReSharper disable once DuplicatedStatements
			return isIcon || isPng;
		}

		private bool TryLoadImage(FileInfo fileInfo, out string id, out object image)
		{
			const bool success = false;
			image = null;

			if (IsValidFileType(fileInfo, out id))
			{
				var fileData = File.ReadAllBytes(fileInfo.FullName);

				using(var stream = new MemoryStream(fileData))
				{
					// The format is picked from the content, so a .png name holding ICO bytes
					// still loads as an Icon.
					if(HasFileSignature(fileData, IcoFileSignature))
					{
						return TryLoadImageIco(stream, out image);
					}

					if(HasFileSignature(fileData, PngFileSignature))
					{
						return TryLoadImagePng(stream, out image);
					}
				}
			}

			// Reached when the name is rejected or the content matches neither signature.
			return success;
		}

		private bool TryLoadImageIco(Stream stream, out object image)
		{
			try
			{
				image = new Icon(stream);

				return true;
			}
			catch
			{
				image = null;

				// ignore
			}

			return false;
		}

		private bool TryLoadImagePng(Stream stream, out object image)
		{
			try
			{
				image = new Bitmap(stream);

				return true;
			}
			catch
			{
				image = null;

				// ignore
			}

			return false;
		}
	}
}
