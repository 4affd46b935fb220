using TELTATRO.CssKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>How a <see cref="BoxLayout"/> lays a document out. Layouts are shared by the views whose settings are the same object.</summary>
	public class BoxLayoutSettings {
		#region Used by the layout

		/// <summary>How much the text is enlarged (1 = the view's font size).</summary>
		public float ScaleFont { get; set; } = 1F;

		/// <summary>Whether lines wrap at the view's width.</summary>
		public bool WordWrap { get; set; } = true;

		/// <summary>Whether block element names are shown in a margin at the left.</summary>
		public bool ShowMarkers { get; set; }

		/// <summary>The width of the marker margin, in pixels.</summary>
		public int MarkerWidth { get; set; } = 100;

		/// <summary>Whether inline tags (such as XLIFF bpt, ept, ph) are shown as labels; otherwise they take no room.</summary>
		public bool ShowTags { get; set; }

		/// <summary>Whether tags at the start or end of a block are hidden.</summary>
		public bool ShowInnerTagsOnly { get; set; }

		/// <summary>Whether misspelled words are underlined.</summary>
		public bool SpellCheck { get; set; }

		/// <summary>Which stylesheet lays the elements out.</summary>
		public StylesheetLink StylesheetLink { get; set; } = StylesheetLink.Default;

		#endregion
		#region Other settings

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool AllowCementAutoNumbers { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool CheckSchemaOnOpen { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool CheckSchemaOnSave { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool CheckSchemaWhileEditing { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool CollapseMargins { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public string CustomStylesheetLink { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public CssDisplayType DisplayType { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool DoQuickCompilerLayout { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnableClearType { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnableGdiPlusTextRenderer { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnableHyphenation { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnableItalicCorrection { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnableOrphanAndWidowControl { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnablePageBreaks { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool EnablePositioning { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool InjectEmptyPages { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool InvertPageLayouts { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public LayoutMode LayoutMode { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public string Medium { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool Printing { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public PrintTargetFormat PrintTargetFormat { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ProcessAutoNumbers { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public CssRedactedTextConversion RedactedTextConversion { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool RefreshDiffColors { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool RejectChanges { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ResolveVariablesToTheirNames { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowBookmarkNames { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowChanges { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowComments { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowConflictMarkers { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowDiffColors { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowDiffMarkers { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowEndnotes { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowErrorMarkers { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowGeneratedContent { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowInlineMarkers { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowInvisibleElements { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowLanguages { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowNamedElements { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowResolveChanges { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowSmallTagImages { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowTagsInMonoColor { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowTagsInMonoFont { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowTagsInvisible { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowThumbnails { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowVariableNames { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool ShowWebImages { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool SkipImageLayout { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool SupportsVector { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public string TableTextSeparator { get; set; }

		/// <summary>Kept for the designer; the plain layout does not use it.</summary>
		public bool TrackChanges { get; set; }

		#endregion
	}
}
