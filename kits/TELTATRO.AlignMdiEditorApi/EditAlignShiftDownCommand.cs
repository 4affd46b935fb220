/*
 * Declares an edit-group command that swaps the selected cells with the ones below, supplying only
 * its menu title, tooltip and icon.
 */
using System.Windows.Forms;
using System.Drawing;

using TELTATRO.AppKit;

namespace TELTATRO.AlignMdiEditorApi
{
  [EditCommandGroup]
  public class EditAlignShiftDownCommand : Command
  {
    #region Command Members
    public override string MenuTitle
    {
      get { return "Shift Down..."; }
    }

    public override string ToolTipText
    {
      get { return "Swaps the selected cell(s) with the one(s) below."; }
    }

    public override Image Image
    {
      // The icon is a named resource loaded through the Editor type.
      get { return base.LoadImage(typeof(Editor), "AlignMdiEditor/EditAlignShiftDownCommand.Image"); }
    }
    #endregion
  }
}
