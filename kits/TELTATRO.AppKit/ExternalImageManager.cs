using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Loads images from files (such as resources:Images/...) once and shares them.
	/// An absent or unreadable file gives null.
	/// </summary>
	public class ExternalImageManager {
		readonly Dictionary<string, Image> mImages = new Dictionary<string, Image>();

		/// <summary>The manager shared by the program (also <see cref="ApplicationResources.ExternalImageManager"/>).</summary>
		public static ExternalImageManager Shared { get; } = new ExternalImageManager();

		/// <summary>The image in the file url (icons give their bitmap), or null.</summary>
		public Image GetImage(IUrl url) {
			return Get(url, false);
		}

		/// <summary>The image in the file url, a bitmap file's lower left colour made transparent, or null.</summary>
		public Image GetTransparentImage(IUrl url) {
			return Get(url, url.HasExtensionIn("bmp"));
		}

		/// <summary>The image of the file type of url (resources:Images/FileTypes/&lt;extension&gt;.png), or null.</summary>
		public Image GetImageForExtension(IUrl url) {
			return GetImage(new Url("resources:Images/FileTypes/" + url.Extension.ToLowerInvariant() + ".png"));
		}

		/// <summary>The small image of the file type of url (resources:Images/FileTypes/Small/&lt;extension&gt;.png), or null.</summary>
		public Image GetSmallImageForExtension(IUrl url) {
			return GetImage(new Url("resources:Images/FileTypes/Small/" + url.Extension.ToLowerInvariant() + ".png"));
		}

		Image Get(IUrl url, bool transparent) {
			string path = url.ToFileSystemPath();
			string key = transparent ? path + "|transparent" : path;
			Image image;
			lock (mImages) {
				if (!mImages.TryGetValue(key, out image)) {
					image = Load(path);
					if (transparent && image != null)
						((Bitmap)image).MakeTransparent();
					mImages[key] = image;
				}
			}
			return image;
		}

		static Image Load(string path) {
			if (!File.Exists(path))
				return null;
			try {
				if (Path.GetExtension(path).ToLowerInvariant() == ".ico") {
					using (Icon icon = new Icon(path))
						return icon.ToBitmap();
				}
				using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
				using (Image image = Image.FromStream(stream))
					return new Bitmap(image);
			} catch (System.Exception e) when (e is System.ArgumentException || e is IOException || e is System.OutOfMemoryException) {
				return null;
			}
		}
	}
}
