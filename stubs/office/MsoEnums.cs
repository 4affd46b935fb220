// Stand-in for the enumerations of Microsoft.Office.Core (office.dll) that TELTATRO.MsPowerPointInteropKit's PowerPoint files use.
namespace Microsoft.Office.Core {
	/// <summary>Office's three-state boolean.</summary>
	public enum MsoTriState {
		msoTrue = -1,
		msoFalse = 0,
		msoTriStateMixed = -2
	}

	/// <summary>A language, by its Windows language id (LCID).</summary>
	public enum MsoLanguageID {
	}

	/// <summary>The kind of a shape.</summary>
	public enum MsoShapeType {
		/// <summary>
		/// Only five of office.dll's shape types are listed here.
		/// </summary>
		msoAutoShape = 1,
		msoCallout = 2,
		msoGroup = 6,
		msoLine = 9,
		msoPicture = 13
	}

	/// <summary>The form of an AutoShape.</summary>
	public enum MsoAutoShapeType {
		msoShapeFlowchartConnector = 73
	}
}
