/*
 * Lists the files of the owning browser's Lingo project that match the browser's pattern, and
 * opens the selected file on Return. LoadFiles rebuilds every item in one update pass: it links
 * each new node and item both ways, gives each node the project, and restores the earlier
 * selection afterwards. The other overrides defer to the base class.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.FileBrowserKit;
using TELTATRO.FileBrowserApi;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.LingoFileBrowserKit
{
  public class LingoFileBrowserListView: FileBrowserListView
  {
    public LingoProject Project { get; protected set; }

    public LingoFileBrowserListView()
    {
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    public override void LoadFiles()
    {
      // The selection is captured before the items are cleared, so SetSelection can reapply it
      // once the list is rebuilt.
      var selection = new PersistentSelection(Selection.Nodes);
      
      var fb = FileBrowser as LingoFileBrowser;
      // When the browser is not a LingoFileBrowser, hides files or has no project, the method
      // returns before clearing anything, so the old items stay.
      if (fb == null || !fb.DisplayFiles || fb.Project == null) { return; }
      Project = fb.Project;
      
      BeginUpdate();
      Items.Clear();
      
      var items = new List<ListViewItem>();
      // Files come from the project's own collection, and only those that pass the browser's
      // pattern become items.
      foreach (Url u in Project.CollectFiles().Where(u => fb.MatchesPattern(u)))
      {
        var n = fb.CreateFileBrowserNode(null, u, false) as LingoFileBrowserNode;
        var item = new FileBrowserListViewItem() {
          Tag = n,
          Text = n.Text
        };
        // The item's Tag holds the node and the node keeps the item, so either can be reached from
        // the other.
        n.ListViewItem = item;
        n.Project = Project;
        
        InitItem(item);
        items.Add(item);
      }
      
      // Items are added in one call inside BeginUpdate/EndUpdate rather than one at a time.
      Items.AddRange(items.ToArray());
      
      EndUpdate();
      SetSelection(selection);
    }

    public override void LoadColumns()
    {
      base.LoadColumns();
    }

    public override ContextMenuStrip NewContextMenuStrip()
    {
      return base.NewContextMenuStrip();
    }

    public override void LoadSettings(Registry parentReg)
    {
      base.LoadSettings(parentReg);
    }

    public override void SaveSettings(Registry parentReg)
    {
      base.SaveSettings(parentReg);
    }

    public override bool OnEditRenameCommand(CommandContext cc)
    {
      // While command state is being updated, rename is shown as disabled.
      if (cc.InUpdate)
      {
        cc.Enabled = false;
        return true;
      }
      return true;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Return opens the selection only when a node is selected. Any other key, or Return with
      // nothing selected, goes to the base handling.
      if (keyData.Equals(Keys.Return) && SelectedFileBrowserNode != null)
      {
        CommandRouter.TryInvoke(this, this, new ViewOpenSelectionCommand());
        return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }
  }
}
