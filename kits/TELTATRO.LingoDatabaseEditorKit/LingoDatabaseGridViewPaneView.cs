/*
 * Grid pane that selects whole rows, lets rows be deleted but not added, and keeps row heights
 * fixed while columns stay resizable.
 */
using System.Text;
using System.Windows.Forms;

using TELTATRO.GridViewEditorKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoDatabaseEditorKit
{
  public class LingoDatabaseGridViewPaneView : GridViewPaneView
  {
    public LingoDatabaseGridViewPaneView()
    {
      AllowUserToResizeRows = false;
      AllowUserToResizeColumns = true;
      AllowUserToDeleteRows = true;
      AllowUserToAddRows = false;

      SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      RowHeadersVisible = false;
    }

    /// <summary>
    /// The format is ignored. Selected rows that are not ITokenizedString are skipped, so a
    /// selection without any gives an empty string.
    /// </summary>
    public override object ProvideData(string format)
    {
      StringBuilder sb = new StringBuilder();
      foreach (object row in Selection.Rows)
      {
        if (row is ITokenizedString)
        {
          sb.AppendLine(((ITokenizedString)row).XliffString);
        }
      }
      return sb.ToString();
    }
  }
}
