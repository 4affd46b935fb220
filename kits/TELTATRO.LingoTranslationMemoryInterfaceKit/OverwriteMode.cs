namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>What an upload does when the memory holds a different translation of the same source.</summary>
	public enum OverwriteMode {
		/// <summary>The memory's unit gets the new translation.</summary>
		Always,
		/// <summary>The memory keeps its translation; the new one is not stored.</summary>
		Never,
		/// <summary>The memory's unit gets the new translation only while it is unconfirmed (imported, not uploaded).</summary>
		UpdateIfUnconfirmed,
		/// <summary>The memory's unit is kept and the new translation is added beside it.</summary>
		DontOverwriteTranslationsAndReviews
	}
}
