/*
 * Declares a view-group command drawn as a combo box 150 wide, labelled "Type:", for filtering
 * which file types are aligned; it defines no items or handlers itself.
 */
using System;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.AlignMdiEditorApi
{
  [ViewCommandGroup]
  public class ViewFilterFilesCommand : Command
  {
    public override string ToolTipText
    {
      get { return "Filter the type of files to align"; }
    }

    public override string MenuTitle
    {
      get { return "Type:"; }
    }

    public override CommandControlType PrimaryControlType
    {
      get { return CommandControlType.ComboBox; }
    }

    public override int Width
    {
      get { return 150; }
    }
  }
}
