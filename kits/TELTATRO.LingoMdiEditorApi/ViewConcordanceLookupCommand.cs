using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A concordance lookup command.
  /// </summary>
  [ViewCommandGroup]
  public class ViewConcordanceLookupCommand: Command {
  }
}
