namespace TELTATRO.XmlTextKit {
	/// <summary>A selected stretch of a layout, given by the box where it starts.</summary>
	public class BoxRange {
		internal BoxRange(Box from) {
			FromBox = from;
		}

		/// <summary>The box holding the start.</summary>
		public Box FromBox { get; private set; }
	}
}
