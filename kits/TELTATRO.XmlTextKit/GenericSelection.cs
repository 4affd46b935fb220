namespace TELTATRO.XmlTextKit {
	/// <summary>A selection that outlives layouts: a range of the document (see <see cref="BoxView.SetGenericSelection"/>).</summary>
	public class GenericSelection {
		/// <summary>The selection of range.</summary>
		public GenericSelection(XmlNodeRange range) {
			Range = range;
		}

		/// <summary>The selected range.</summary>
		public XmlNodeRange Range { get; private set; }
	}
}
