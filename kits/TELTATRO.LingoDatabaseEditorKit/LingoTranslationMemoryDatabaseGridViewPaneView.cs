/*
 * Editable grid pane whose cells enter edit mode as soon as they get focus. Double-clicking a row
 * header routes a command to open the segment edit pane for that row index.
 */
using System.Windows.Forms;

using TELTATRO.GridViewEditorKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.LingoDatabaseEditorKit
{
  public class LingoTranslationMemoryDatabaseGridViewPaneView : LingoDatabaseGridViewPaneView
  {
    public LingoTranslationMemoryDatabaseGridViewPaneView()
    {
      EditMode = DataGridViewEditMode.EditOnEnter;

			ReadOnly = false;
    }

    protected override void OnRowHeaderMouseDoubleClick(DataGridViewCellMouseEventArgs e)
    {
      base.OnRowHeaderMouseDoubleClick(e);
      // A negative index is not a data row, so no command is sent.
      if (e.RowIndex < 0)
      {
        return;
      }
      ViewOpenDatabaseSegmentEditPaneCommand doSeg = new ViewOpenDatabaseSegmentEditPaneCommand();
      CommandRouter.TryInvoke(this.Editor, this, doSeg, e.RowIndex);
    }
  }
}
