using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The system clipboard, by short format names ("rtf") or Windows Forms data format names.
	/// </summary>
	public class Pasteboard {
		/// <summary>The clipboard.</summary>
		public static Pasteboard Shared { get; } = new Pasteboard();

		/// <summary>Whether the clipboard holds data in the format.</summary>
		public bool Contains(string format) {
			return Clipboard.ContainsData(ToDataFormat(format));
		}

		/// <summary>The clipboard's data in the format, or null.</summary>
		public object GetData(string format) {
			return Clipboard.GetData(ToDataFormat(format));
		}

		static string ToDataFormat(string format) {
			return format == "rtf" ? DataFormats.Rtf : format;
		}
	}
}
