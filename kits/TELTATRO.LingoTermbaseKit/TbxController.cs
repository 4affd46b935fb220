/*
 * Abstract base for controllers that move data between a termbase and a TBX file. It holds what
 * they share: the TBX document, the termbase, the file location, and counts of new concepts,
 * terms, warnings and exceptions that only subclasses may set.
 */
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.XmlKit;
using TELTATRO.LingoTermbaseKit.DatabaseModel;
using TELTATRO.LingoTermbaseKit;


namespace TELTATRO.LingoTermbaseKit
{
	#region TbxController
	public abstract class TbxController : Controller
	{
		protected TbxController()
			: base()
		{
		}

		#region public  properties

		public TBXFile TbxFile { get; set; }

		public ITermbase Termbase { get; set; }

		public int NewConceptCount { get; protected set; }
		public int NewTermCount { get; protected set; }

		public IUrl Url { get; set; }

		#endregion

		public int ExceptionCount { get; protected set; }

		public int WarningCount { get; protected set; }
	}
	#endregion
}
