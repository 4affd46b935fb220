using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A view that is offered the command keys its window did not process.
	/// </summary>
	public interface IKeyRouter {
		/// <summary>Processes keyData; true when handled.</summary>
		bool PostProcessCmdKey(ref Message msg, Keys keyData);
	}
}
