/*
 * Declares an edit-group command that swaps two selected cells, supplying only its menu title,
 * tooltip and icon.
 */
using System.Windows.Forms;
using System.Drawing;

using TELTATRO.AppKit;

namespace TELTATRO.AlignMdiEditorApi
{
  [EditCommandGroup]
  public class EditAlignSwapCellsCommand : Command
  {
    #region Command Members
    public override string MenuTitle
    {
      get { return "Swap Cells..."; }
    }

    public override string ToolTipText
    {
      // The text names exactly two cells, whereas the shift commands' tooltips allow one or more.
      get { return  "Swaps the two selected cells."; }
    }

    public override Image Image
    {
      get { return base.LoadImage(typeof(Editor), "AlignMdiEditor/EditAlignSwapCellsCommand.Image"); }
    }
    #endregion

  }
}
