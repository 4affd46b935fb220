/*
 * A pane view that differs from its base only by creating a LingoFileBrowserListView, so its list
 * shows Lingo project files.
 */
using System.Windows.Forms;
using TELTATRO.FileBrowserKit;

namespace TELTATRO.LingoFileBrowserKit
{
  public class LingoFileBrowserPaneView: FileBrowserPaneView
  {
    public LingoFileBrowserPaneView()
    {
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    public override FileBrowserListView CreateFileBrowserListView()
    {
      return new LingoFileBrowserListView();
    }
  }
}
