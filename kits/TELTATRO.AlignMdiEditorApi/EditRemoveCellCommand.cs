using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.AlignMdiEditorApi
{
  [EditCommandGroup]
  public class EditRemoveCellCommand : Command
  {
    #region Command Inherited
    /// <summary>
    /// Returns the displayed name of the command on a menu item.
    /// </summary>
    public override string MenuTitle
    {
      get { return "Remove"; }
    }

    public override string ToolTipText
    {
      // The tooltip limits removal to an empty cell; the add command's tooltip uses matching
      // wording for inserting one.
      get { return "Remove an empty cell"; }
    }
    public override Image Image
    {
      get { return base.LoadImage(typeof(Editor), "AlignMdiEditor/EditRemoveCellCommand.Image"); }
    }
    #endregion
  }
}
