// Stand-in for PowerPoint's Application, ApplicationClass and Presentations (Microsoft.Office.Interop.PowerPoint over COM).
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint {
	/// <summary>The PowerPoint program.</summary>
	public interface Application {
		string Build { get; }
		string Version { get; }
		Presentations Presentations { get; }
	}

	/// <summary>
	/// Starts PowerPoint over COM. PowerPoint is not installed here, so creating one fails as COM does then.
	/// </summary>
	public class ApplicationClass : Application {
		const int REGDB_E_CLASSNOTREG = unchecked((int) 0x80040154);

		/// <summary>Throws a <see cref="COMException"/>: PowerPoint's class is not registered.</summary>
		public ApplicationClass() {
			throw new COMException("Retrieving the COM class factory for PowerPoint.Application failed: Class not registered.", REGDB_E_CLASSNOTREG);
		}

		public string Build { get; }
		public string Version { get; }
		public Presentations Presentations { get; }
	}

	/// <summary>The open presentations.</summary>
	public interface Presentations {
		Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow);
	}
}
