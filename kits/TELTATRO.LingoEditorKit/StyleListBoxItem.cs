using System.Drawing;

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// An entry of the inline style list: its text shown in the style's font and colours.
	/// </summary>
	public class StyleListBoxItem
	{
		/// <summary>An entry showing text in the default font, black on white.</summary>
		public StyleListBoxItem(string text)
		{
			Text = text;
			// Defaults are black on white in the system font until a caller sets the style's font
			// and colours.
			Font = SystemFonts.DefaultFont;
			ForeColor = Color.Black;
			BackColor = Color.White;
		}

		/// <summary>The text shown (the style's ID first, as "3- Abc").</summary>
		public string Text { get; private set; }

		public Font Font { get; set; }

		public Color ForeColor { get; set; }

		public Color BackColor { get; set; }

		/// <summary>
		/// List controls that show an item's string display Text.
		/// </summary>
		public override string ToString()
		{
			return Text;
		}
	}
}
