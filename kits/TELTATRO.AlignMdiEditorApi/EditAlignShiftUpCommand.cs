/*
 * Declares the edit-group counterpart of the shift-down command, which swaps the selected cells
 * with the ones above; it supplies only presentation data: title, tooltip and icon.
 */
using System.Windows.Forms;
using System.Drawing;

using TELTATRO.AppKit;

namespace TELTATRO.AlignMdiEditorApi
{
  [EditCommandGroup]
  public class EditAlignShiftUpCommand : Command
  {
    public override string MenuTitle
    {
      get { return "Shift Up..."; }
    }

    public override string ToolTipText
    {
      get {  return  "Swaps the selected cell(s) with the one(s) above."; }
    }

    public override Image Image
    {
      get { return base.LoadImage(typeof(Editor), "AlignMdiEditor/EditAlignShiftUpCommand.Image"); }
    }
  }
}
