namespace TELTATRO.CoreKit {
	/// <summary>What became of a segment uploaded to a translation memory (or a term to a termbase).</summary>
	public enum UploadStatus {
		/// <summary>Not uploaded.</summary>
		None,
		/// <summary>Not uploaded yet (an aligned segment).</summary>
		New,
		/// <summary>Added as a new unit.</summary>
		Uploaded,
		/// <summary>Added (a termbase term).</summary>
		Succes,
		/// <summary>Already there (a termbase term).</summary>
		Duplicate,
		/// <summary>Left as it was.</summary>
		Unchanged,
		/// <summary>The unit with the same source got the new translation.</summary>
		Replaced,
		/// <summary>An unconfirmed unit with the same source got the new translation.</summary>
		SegmentUpdated,
		/// <summary>The memory keeps its own, different translation of the source.</summary>
		ExactMatchConflict,
		/// <summary>The memory already holds this source and translation.</summary>
		RejectedDuplicateKey,
		/// <summary>The memory could not be written.</summary>
		Failed,
		/// <summary>The memory did not answer in time.</summary>
		TimedOut,
		/// <summary>The memory is read-only.</summary>
		Declined
	}
}
