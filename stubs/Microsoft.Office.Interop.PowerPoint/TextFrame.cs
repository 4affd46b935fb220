// Stand-in for PowerPoint's text interfaces (Microsoft.Office.Interop.PowerPoint over COM).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint {
	/// <summary>A shape's text box.</summary>
	public interface TextFrame {
		MsoTriState HasText { get; }
		TextRange TextRange { get; }
	}

	/// <summary>Some text of a shape.</summary>
	public interface TextRange {
		string Text { get; }
		Font Font { get; }
		ParagraphFormat ParagraphFormat { get; }
		MsoLanguageID LanguageID { get; set; }
		void RtlRun();
		void LtrRun();
		void Copy();
	}

	/// <summary>The character formatting of some text.</summary>
	public interface Font {
		MsoTriState Bold { get; }
		MsoTriState Italic { get; }
		MsoTriState Underline { get; }
		ColorFormat Color { get; }
		float Size { get; }
		string NameAscii { get; }
	}

	/// <summary>The paragraph formatting of some text.</summary>
	public interface ParagraphFormat {
		PpDirection TextDirection { get; set; }
	}
}
