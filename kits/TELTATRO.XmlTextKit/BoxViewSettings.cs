using TELTATRO.CoreKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>How a <see cref="BoxView"/> behaves.</summary>
	public class BoxViewSettings {
		#region Used by the view

		/// <summary>Whether the text can be changed.</summary>
		public bool ReadOnly { get; set; }

		/// <summary>Whether text can be selected with the mouse and keys.</summary>
		public bool Selectable { get; set; } = true;

		/// <summary>Whether a frame is drawn around each block.</summary>
		public bool ShowBlocks { get; set; }

		#endregion
		#region Other settings

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool AlinkConceptEntryMode { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool DisplayGeneratedContentInDifferentColor { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool DragAndDropText { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnableIntelliSense { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnableLocks { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool IndexEntryMode { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool InsertEmptyAltText { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool IsSupportEditor { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool OverwriteMode { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public int PageColumnCount { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public Unit RulerUnit { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowCaretSpans { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowColumns { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowConditions { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public TELTATRO.AppKit.ScaleMode Scale { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowGridlines { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowHorizontalRuler { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowLocks { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowReviewComments { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowRows { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowSpace { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowSpans { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowVariableHighlight { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowVerticalRuler { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool TextEditOnly { get; set; }

		#endregion
	}
}
