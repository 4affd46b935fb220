using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.ImageViewerKit {
	/// <summary>
	/// Shows an image file, scaled to the window.
	/// </summary>
	public class ImageViewer : Editor {
		private readonly PictureBox mPicture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

		/// <summary>A viewer for url when it is an image file, else null.</summary>
		public static Editor CreateEditor(IUrl url) {
			return url.HasExtensionIn(FileExtensions.Image) ? new ImageViewer() : null;
		}

		/// <summary>An empty, read-only viewer.</summary>
		public ImageViewer() {
			ReadOnly = true;
			CanSave = false;
			CanSaveAs = false;
			CanSaveTo = false;
		}

		/// <summary>Builds the window around the picture.</summary>
		public override void Init() {
			base.Init();
			EditorBody.Controls.Add(mPicture);
		}

		/// <summary>Reads the image at url, leaving the file free.</summary>
		protected override void Open1(IUrl url) {
			using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(url.ToFileSystemPath())))
				mPicture.Image = new Bitmap(Image.FromStream(stream));
		}
	}
}
