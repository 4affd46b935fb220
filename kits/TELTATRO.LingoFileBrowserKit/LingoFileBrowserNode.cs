/*
 * Represents one file or folder of a Lingo project in the file browser. It takes its display text,
 * indicator image and extra property values from the project. Project is either set directly by
 * the list view or copied from the owning LingoFileBrowser in Init1, and InitText,
 * CreateIndicatorImage and SetProperty need it set. Property writes under "prop" that the project
 * accepts as file properties are stored in the project and forwarded to every contained editor
 * whose current URL equals this node's URL.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.FileBrowserKit;
using TELTATRO.FileBrowserApi;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.LingoFileBrowserKit
{
  public class LingoFileBrowserNode: GenericFileBrowserNode
  {
    /// <summary>
    /// Cache for Conditions, filled from the project on first successful access.
    /// </summary>
    private StringList mConditions;
    
    public override object ProvideData(String format)
    {
      return base.ProvideData(format);
    }
    
    public LingoProject Project { get; set; }
    
    public override String ClipboardFormat
    {
      get { return "fltoc"; }
    }
    
    public override String ClipboardFormatAlt
    {
      get { return "flbrs"; }
    }
    
    public override String ClipboardFormatAlt2
    {
      get { return "url"; }
    }
    
    /// <summary>
    /// Properties are offered for leaf nodes only, not folders.
    /// </summary>
    public override Boolean CanRunProperties
    {
      get { return IsLeaf; }
    }
    
    /// <summary>
    /// Returns null while the node has no file browser. A null result from the project is not
    /// cached, so the lookup runs again on the next access.
    /// </summary>
    public virtual StringList Conditions
    {
      get
      {
        if (mConditions != null) { return mConditions; }
        if (FileBrowser == null) { return null; }
        mConditions = Project.TryGetConditionsForFile(Url);
        return mConditions;
      }
    }
    
    public override Boolean CanModify
    {
      get { return false; }
    }
    
    public LingoFileBrowserNode()
    {
    }
    
    /// <summary>
    /// Folders get the expand commands and the explorer command. Files get open, open-with,
    /// statistics and string upload. The bundle and properties commands are added for both.
    /// </summary>
    protected override void BuildContextMenu(ContextMenuStrip ms)
    {  
      Command.AddSeparatorTo(ms);
        
      if (!IsLeaf)
      {
        new TreeToggleExpandCommand().AddTo(FileBrowser, ms);
        new TreeToggleExpandDeepCommand().AddTo(FileBrowser, ms);
        Command.AddSeparatorTo(ms);
      }
        
      if (IsLeaf)
      {
        new ViewOpenSelectionCommand().AddTo(FileBrowser, ms);
        AddOpenWithMenu(ms);
      }
      else
      {
        new EditOpenWindowsExplorerCommand().AddTo(FileBrowser, ms);
      }
        
      Command.AddSeparatorTo(ms);
      
      new FileCreateBundleCommand().AddTo(FileBrowser, ms);
      
      if (IsLeaf)
      {
        new ToolsComputeStatisticsCommand().AddTo(FileBrowser, ms);
        
        Command.AddSeparatorTo(ms);
        
        new ToolsUploadStringsCommand().AddTo(FileBrowser, ms);
      }
        
      Command.AddSeparatorTo(ms);
        
      new EditPropertiesCommand().AddTo(FileBrowser, ms);
    }
    
    protected override Image CreateIndicatorImage()
    {
      return Project.CreateIndicatorImage(Conditions);
    }

    /// <summary>
    /// The base initialisation runs first. A project that is already assigned is kept; otherwise it
    /// is copied from the owning browser.
    /// </summary>
    protected override void Init1()
    {
      base.Init1();
      if (Project == null && FileBrowser != null)
      {
        Project = (FileBrowser as LingoFileBrowser).Project;
      }
    }

    protected override void InitText()
    {
      Text = Project.GetDisplayName(Url);
    }

    /// <summary>
    /// For example, a path "prop"/"X" where the project treats X as a file property of this URL is
    /// stored in the project. It is then sent to each matching open editor, and the method returns.
    /// Any other path falls through to the base.
    /// </summary>
    public override void SetProperty(PropertyPath path, Object value)
    {
      if (path[0] == "prop")
      {
        String key = path.TryGetAt(1);
        if (Project.IsFileProperty(Url, key))
        {
          String valueStr = null;
          // Editors receive the value as text, with null staying null, while the project receives
          // the original object.
          if (value != null) { valueStr = value.ToString(); }
          Project.SetFileProperty(Url, key, value);
          
          foreach (Editor ed in FileBrowser.RootEditor.ContainedEditors)
          {
            if (ed.CurrentUrl.Equals(Url))
            {
              ed.TryRunSetFilePropertyOperation(key, valueStr);
            }
          }
          
          return;
        }
      }
      base.SetProperty(path, value);
    }

    public override Object TryGetProperty(PropertyPath path, Object def)
    {
      // Without a project, every lookup yields the default.
      if (Project == null) { return def; }
      // Lookups try the base node, then the browser, then the project's file property named by the
      // path's second element. The first non-null value wins, and the default is returned only if
      // all three give null.
      return
        base.TryGetProperty(path, null) ??
        FileBrowser.TryGetProperty(this, path, null) ??
        Project.LookupFileProperty(Url, path.TryGetAt(1)) ??
        def;
    }
  }
}
