namespace TELTATRO.XmlKit {
	/// <summary>
	/// The kind of an XML file, judged by its root element.
	/// </summary>
	public enum KnownXmlFileType {
		/// <summary>Not a (readable) XML file.</summary>
		None,
		/// <summary>XML, but of no known kind.</summary>
		Unknown,
		/// <summary>Root xliff.</summary>
		XliffFile,
		/// <summary>Root html.</summary>
		CatapultTopicFile,
		/// <summary>Root CatapultBrowseSequence.</summary>
		CatapultBrowseSequenceFile,
		/// <summary>Root CatapultPageLayout.</summary>
		CatapultPageLayoutFile
	}
}
