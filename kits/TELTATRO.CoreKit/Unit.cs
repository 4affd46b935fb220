namespace TELTATRO.CoreKit {
	/// <summary>A unit of length, e.g. for rulers.</summary>
	public enum Unit {
		/// <summary>Centimetres.</summary>
		Centimeter
	}
}
