using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// Draws a frame around a segment text box while it has the keyboard focus.
	/// </summary>
	public class HighlightTextBoxAdorner : Adorner
	{
		private static readonly Pen smPen = new Pen(new SolidColorBrush(Color.FromRgb(51, 153, 255)), 1.5);

		/// <summary>An adorner for textBox.</summary>
		public HighlightTextBoxAdorner(TokenizedTextBox textBox) : base(textBox)
		{
			// Not hit-testable, so clicks reach the text box under the frame.
			IsHitTestVisible = false;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			// The frame depends on focus only when rendered, so focus changes need a new render to
			// show.
			if (AdornedElement.IsKeyboardFocusWithin)
				drawingContext.DrawRectangle(null, smPen, new Rect(AdornedElement.RenderSize));
		}
	}
}
