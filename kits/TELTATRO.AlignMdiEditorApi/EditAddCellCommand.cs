using TELTATRO.AppKit;

namespace TELTATRO.AlignMdiEditorApi
{
  /// <summary>
  /// Overrides only the menu title and tooltip text; every other member comes from the base
  /// Command.
  /// </summary>
  [EditCommandGroup]
  public class EditAddCellCommand : Command
  {
    #region Command Inherited
    /// <summary>
    /// Returns the displayed name of the command on a menu item.
    /// </summary>
    public override string MenuTitle
    {
      get { return "Add"; }
    }

    public override string ToolTipText
    {
      get { return "Insert an empty cell"; }
    }
    #endregion
  }
}
