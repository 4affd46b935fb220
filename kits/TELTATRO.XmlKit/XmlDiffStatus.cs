namespace TELTATRO.XmlKit {
	/// <summary>
	/// How a node or file differs from its previous version.
	/// </summary>
	public enum XmlDiffStatus {
		/// <summary>No status recorded.</summary>
		None,
		/// <summary>Nothing to compare.</summary>
		Empty,
		/// <summary>Unchanged.</summary>
		Unmodified,
		/// <summary>New.</summary>
		Inserted,
		/// <summary>Changed.</summary>
		Updated
	}
}
