/*
 * Shows a read-only browser of the source files in a Lingo translation project. Files are filtered
 * by the project's root folders, its evaluator and a file-type filter saved in the registry. The
 * browser adds columns for segment count, translation status, diff status and one column per
 * file-tag type. AttachProject is the step every opening path goes through (Open, OnOpened, Open1,
 * InitiateUpdate): it resets state, rebuilds the columns, which also fills FileTagCache, and
 * attaches a native file system rooted at the project's base URL. Loading runs from
 * LoadRootElements into LoadSubelements for each root folder. OnCommand sends each command to a
 * handler that sets Enabled on the update pass and does the work on the execute pass.
 */
using TELTATRO.CoreKit;
using TELTATRO.FileBrowserApi;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.XliffKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoControlsKit;
using TELTATRO.ReplicatedFileSystemKit;
using TELTATRO.FileBrowserKit;
using System;
using TELTATRO;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace TELTATRO.LingoFileBrowserKit
{
  public class LingoFileBrowser : FileBrowser, ILingoProjectTool, IUIUpdateConsumer
  {
    /// <summary>
    /// With nothing selected there is no menu. With one node selected, that node's own menu is
    /// used. With several selected, a fixed menu is built that holds only the commands that act on
    /// many files: bundle, statistics, upload and properties.
    /// </summary>
    public override ContextMenuStrip NewContextMenuStrip()
    {
      if (Selection.PrimaryNode == null)
        return null;
      if (Selection.Nodes.Count == 1)
        return Selection.PrimaryNode.GetContextMenu();

      var strip = Command.NewContextMenuStrip(this);

      new FileCreateBundleCommand().AddTo(this, strip);
      new ToolsComputeStatisticsCommand().AddTo(this,strip);
      Command.AddSeparatorTo(strip);
      new ToolsUploadStringsCommand().AddTo(this, strip);
      Command.AddSeparatorTo(strip);      
      new EditPropertiesCommand().AddTo(this, strip);      
      
      return strip;
    }
    
    public void InitiateUpdate()
    {
      // Acts only when this browser is not one of the root editor's contained editors. It then
      // follows the root editor's current project.
      if (RootEditor.ContainedEditors.IndexOf(this) == -1)
      {
        LingoProject proj = (LingoProject)RootEditor.GetCurrentProject();
        if (proj == null)
        {
          // proj is null on this branch, so Open passes null to AttachProject, which detaches the
          // project shown now and leaves the browser empty.
          if (Project != null)
            Open(proj);
          return;
        }
        // The saved filter is applied before Open so that the first load of the new project
        // already uses it; when the project is unchanged nothing happens.
        if (Project != proj)
        {
          ApplyFilterFromRegistry(proj);
          Open(proj);
        }
      }
    }
    /// <summary>
    /// The saved "UI/Filter" entry, defaulting to the current Filter, is matched against the
    /// project's filter list first by value and then by label. If neither matches, the project's
    /// DefaultFilter is used under the label "Translation Candidates".
    /// </summary>
    void ApplyFilterFromRegistry(TELTATRO.LingoProjectKit.LingoProject lp)
    {
      var dialogItems = new DialogItemList();
      lp.LoadFileFilters(dialogItems);
      var savedId = Registry.GetString("UI/Filter", Filter);
      var itemInList = (dialogItems.FindItemWithValue(savedId) ?? dialogItems.FindItemWithLabel(savedId));

      if (itemInList == null)
        SetFilter(lp.DefaultFilter, "Translation Candidates");
      else
        SetFilter((itemInList.Value).ToString(), itemInList.Label);
    }

    public LingoProject Project { get; protected set; }
    /// <summary>
    /// Maps each file-tag type to the tag names collected for it. InitShownColumns fills it, and
    /// TryGetProperty indexes it directly for "tag:" columns, so it must be filled before those
    /// columns are read.
    /// </summary>
    protected Dictionary<string, StringList> FileTagCache { get; set; }
    /// <summary>
    /// Null when the project does not implement IFileTagProvider; in that case no tag columns are
    /// built.
    /// </summary>
    protected IFileTagProvider TagProvider { get { return Project as IFileTagProvider; } }
    
    public override string RegistryRoot { get { return "LingoFileBrowser"; } }

    /// <summary>
    /// Only stores the project; the file system is attached later, when AttachProject runs through
    /// OnOpened or Open.
    /// </summary>
    public LingoFileBrowser(LingoProject proj)
    {
      Project = proj;
      EnableInfoBar = true;
      HelpSystemCSHID = "File_List_Window";
      
      FileTagCache = new Dictionary<string, StringList>();
    }

    /// <summary>
    /// Renaming is turned off and indicators are on; conditions start hidden.
    /// </summary>
    protected override void InitCapabilities()
    {
      base.InitCapabilities();
      AllowRename = false;
      AllowIndicators = true;
      ShowConditions = false;
    }

    protected override void InitInfoBar()
    {
      InfoBar.InfoText = "Note 1: This pane displays all source files that need to be translated. You can limit the files shown by using the file type filter.\nNote 2: If you are creating a translation bundle, you can hold down your SHIFT or CTRL key and select specific files to be included in the package.";
    }
    
    public override void InitPaneView()
    {
      base.InitPaneView();
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    public override void Init()
    {
      // These flags are set before base.Init so the base starts with a flat, files-only list in
      // which nothing can be deleted.
      ShowNavigationBar = false;
      AllowDelete = false;
      CanOpenFiles = true;
      DisplayFiles = true;
      DisplayFolders = false;
      
      base.Init();
    }
    
    /// <summary>
    /// Rebuilds the column set from scratch: first the fixed columns, then one column per tag type.
    /// For a tag type "Audience" the column key is "tag:Audience" and its header is "Audience
    /// Tags". It runs on every AttachProject.
    /// </summary>
    protected override void InitShownColumns()
    {
      if (HasChildren)
        ListView.HideSelection = false;
      
      ShownColumns.Clear();
      ShownColumns.Add("name", "Name", 150);
      ShownColumns.Add("type", "Type", 100);
      ShownColumns.Add<int>("segmentCount", "# Segments", 100);
      ShownColumns.Add("translationStatus", "Status", 100);
      ShownColumns.Add("diffStatus", "Difference", 100);
      ShownColumns.Add("title", "Title", 200);
      ShownColumns.Add("path", "Path", 150);
      ShownColumns.Add("modified", "Date Modified", 140);

      

      if(TagProvider != null)
      {
        // Cleared so that the cache holds only the current project's tag types after each rebuild.
        FileTagCache.Clear();
        var fileTagTypes = TagProvider.GetFileTagTypes();
  
        foreach(string fileTagType in fileTagTypes)
        {
          var fileTagValues = new StringList();
          var fileTagSets = TagProvider.CollectFileTagSets(fileTagType);

          // Because the cache was just cleared, this branch is taken only when GetFileTagTypes
          // returns the same type more than once; that repeat extends the list stored for the
          // first occurrence.
          if (FileTagCache.ContainsKey(fileTagType))
          {
            fileTagValues = FileTagCache[fileTagType]  ;
          }
          else
          {
            FileTagCache[fileTagType] = fileTagValues;
          }
          // add "Blah Tags" column
          ShownColumns.Add(string.Format("tag:{0}", fileTagType), string.Format("{0} Tags", fileTagType), 200);
          foreach(Url fileTagSet in fileTagSets)
          {
            string tagName = fileTagSet.NameWithoutExtension;
            // For this project type the tag-set name is its path relative to FileTagSetFolder, so
            // any subfolder segments below that folder stay in the name; other providers use the
            // bare file name without extension.
            if(TagProvider is CatapultLingoProject)
            {
              tagName = fileTagSet.ToRelativeFileName((TagProvider as CatapultLingoProject).FileTagSetFolder);
            }
            // fileTagValues is the same list object that is stored in FileTagCache, so names added
            // here go straight into the cache.
            fileTagValues.AddRange(TagProvider.CollectFileTagNames(fileTagType, tagName));
          }
        }
      }
    }

    /// <summary>
    /// Makes the browser read-only: nothing can be saved, reloaded, dragged or dropped.
    /// AttachProject later sets AllowDrop again from the project's SupportsPaste, which overrides
    /// this value.
    /// </summary>
    protected override void PostInitCapabilities()
    {
      CanSave = false;
      CanSaveAs = false;
      CanSaveTo = false;
      CanAutoReload = false;
      CanReload = false;
      CanDrag = false;
      AllowDrop = false;
      UseDropArrow = true;
      ReadOnly = true;
    }

    #region handling file system events in bundle dir
    public override void OnFileSystemChangedOutside(FileSystemEventArgs e)
    {
      // Events are dropped while watching is paused (DisableWatching counts nested pauses) or
      // while no project is attached.
      if (Rfs == null || Rfs.DisableWatching > 0)
        return;
      if(Project == null)
        return;

      Url url = new Url(e.FullPath);
      // The Backups folder sits directly below the file system root.
      if (Rfs.Root.AddFolder("Backups").IsPrefixOf(url))
        return; // ignore changes below ./Backups
      
      // cut down to to the xlf file on an xlf-folder event
      if (url.IsInternalXliff())
      {
        // The rebuilt event keeps the change type and the folder but drops the last extension from
        // the name. Its full path therefore points at the file that the internal XLIFF path
        // belongs to.
        e = new FileSystemEventArgs(e.ChangeType, url.ToFolder().ToFileSystemPath(), url.NameWithoutExtension);
      }
      
      base.OnFileSystemChangedOutside(e);
    }

    /// <summary>
    /// After the base check, a file must pass three gates: it lies under one of the project's root
    /// folders, it is not an internal XLIFF path, and the project's Evaluator accepts it. Project
    /// must not be null here.
    /// </summary>
    protected override bool ShouldDisplayFile(IUrl url)
    {
      if (!base.ShouldDisplayFile(url))
        return false;

      // require that the file is within a project root folder
      var root = Project.RootFolders.Where(folder => folder.IsPrefixOf(url)).FirstOrDefault();
      if (root == null)
        return false;

      // don't show the internal xliff folders themselves
      if (url.IsInternalXliff())
        return false;

      return Project.Evaluator(url);
    }
    
    /// <summary>
    /// Rename events are not forwarded while watching is paused, when there is no project, or when
    /// the path lies under the project's TargetFolder. Changes written to the target folder
    /// therefore do not reach the source listing.
    /// </summary>
    protected override bool ShouldForwardFileRenamedOutside(RenamedEventArgs e)
    {
      if (Rfs == null || Rfs.DisableWatching > 0)
        return false;
      if(Project == null)
        return false;
      
      Url url = new Url(e.FullPath);
      // ignore changes inside the target folder
      if (Project.TargetFolder.IsPrefixOf(url))
        return false;
      
      return true;
    }

    /// <summary>
    /// Uses the same rules as ShouldForwardFileRenamedOutside, applied to change events.
    /// </summary>
    protected override bool ShouldForwardFileSystemChangedOutside(FileSystemEventArgs e)
    {
      if (Rfs == null || Rfs.DisableWatching > 0)
        return false;
      if(Project == null)
        return false;

      Url url = new Url(e.FullPath);
      // ignore changes inside the target folder
      if (Project.TargetFolder.IsPrefixOf(url))
        return false;

      return true;
    }
    #endregion
    
    /// <summary>
    /// With no project, the filter list stays as the caller passed it.
    /// </summary>
    protected override void LoadFileFilters(DialogItemList filters)
    {
      if(Project != null)
        Project.LoadFileFilters(filters);
    }

    /// <summary>
    /// Saved settings are used only when the stored "ProjectType" equals the runtime type name of
    /// the current project. If the two differ, the method returns before base.LoadSettings, so
    /// settings saved for another project type are never applied. With no project, the base
    /// settings still load.
    /// </summary>
    protected override void LoadSettings()
    {
      if(Project != null)
      {
        var curProjectType = Project.GetType().ToString();
        var storedProjectType = Registry.GetString("ProjectType", string.Empty);
        // don't use saved settings of project-types don't match
        if (!curProjectType.Equals(storedProjectType))
          return;
      
        ApplyFilterFromRegistry(Project);
      }
      base.LoadSettings();
    }

    protected override void SaveSettings()
    {
      // The project type is written next to the filter so that LoadSettings can tell whether these
      // settings belong to the same kind of project.
      base.SaveSettings();
      if(Project != null)
        Registry.Set("ProjectType", Project.GetType().ToString());
      Registry.Set("UI/Filter", Filter);
    }

    /// <summary>
    /// The tree lookup is tried only in folder mode (DisplayFiles false). In file-list mode, or
    /// when the tree finds nothing, the list-view items are scanned for a node whose Url equals
    /// src. The result is null if no item matches.
    /// </summary>
    public override FileBrowserNode LookupNode(IUrl src, bool loadIfNecc)
    {
      FileBrowserNode found;
      if (!DisplayFiles)
        if((found = base.LookupNode(src, loadIfNecc)) != null)
            return found;
      
      // none found using the regular tree traversal... query all listview items
      found = 
        ListView.Items.Cast<FileBrowserListViewItem>()
        .Select(n => new { item = n, found = n.Tag as FileBrowserNode})
        .Where(e => e.found != null && e.found.Url.Equals(src))
        .Select(e => e.found)
        .FirstOrDefault();
      return found;
    }

    /// <summary>
    /// With a target folder set, lookup segments are relative to that folder instead of the base's
    /// default.
    /// </summary>
    public override string[] SegmentForLookup(Url url)
    {
      if (Project == null || Project.TargetFolder == null)
        return base.SegmentForLookup(url);
      return url.ToRelativeSegments(Project.TargetFolder);
    }
    
    /// <summary>
    /// Does nothing when the same project is already attached with a file system. Otherwise it
    /// tears down the old project: the project is cleared before the file system is detached, and
    /// the list, current URL and drop permission are reset. A null project leaves the browser
    /// empty.
    /// </summary>
    public void AttachProject(LingoProject project)
    {
      if(Project == project && Rfs != null)
        return;

      if(Project != null)
      {
        Project = null;
        DetachRfs();
        ListView.Items.Clear();
        CurrentUrl = null;
        AllowDrop = false;
      }

      Project = project;
      
      if(Project != null)
      {
        CurrentUrl = project.BaseUrl;
        // Current column settings are saved before the column set is rebuilt. LoadColumns then
        // applies the stored layout to the new set, which may now include different tag columns.
        ListView.SaveSettings(Registry);
        InitShownColumns();
        ListView.LoadColumns();
        // The native replicated file system is rooted at the project's base URL. It is the Rfs
        // that the event filters and LoadRootElements test for null.
        RfsNativeFileSystem rfs = new RfsNativeFileSystem(CurrentUrl);
        AttachRfs(rfs, CurrentUrl);
        AllowDrop = Project.SupportsPaste;
        // A project without subfolders always shows the flat file list, whatever view was active
        // before.
        if(!Project.HasSubfolders)
        {
          DisplayFolders = false;
          DisplayFiles = true;
          Reconfigure();
        }
      }
    }

    protected override void OnOpened()
    {
      // AttachProject returns early when the project already has a file system, so opening again
      // does not rebuild anything.
      AttachProject(Project);
      base.OnOpened ();
    }
    
    public void Open(LingoProject project)
    {
      AttachProject(project);
      // Calls base.OnOpened directly; the override would call AttachProject a second time.
      base.OnOpened();
    }

    protected override void Open1(IUrl url)
    {
      // The project is built from the URL by LingoProject.Create; a null URL detaches the current
      // project.
      if (url != null)
      {
        var project = LingoProject.Create(url);
        AttachProject(project);
      }
      else
        AttachProject(null);
    }

    #region loading file browser contents
    /// <summary>
    /// Rebuilds the children of parent with updates suspended. Folders are loaded with delayed
    /// subelements down to depth. Files always go into parent.Files, but they become tree nodes
    /// only when DisplayTreeFiles is set. The folders and files added to the tree are sorted
    /// together. A placeholder is added only when there are no files or folders, placeholders are
    /// enabled and the parent is not a leaf.
    /// </summary>
    public override void LoadSubelements(FileBrowserNode parent, int depth)
    {
      if (parent.TreeView != null)
        parent.TreeView.BeginUpdate();
      if (parent.FileBrowser != null)
        parent.FileBrowser.BeginUpdate();
      try
      {
        parent.Nodes.Clear();
        parent.Files.Clear();
        parent.Folders.Clear();
        
        var folderNodes = new List<FileBrowserNode>();
        var fileNodes = new List<FileBrowserNode>();

        var curUrl = parent.Url;
        var fs = new FileSystem();
        // One evaluator filters both the folders and the files collected below, so a folder is
        // listed only if it passes the folder pattern and ShouldDisplayFile.
        fs.Evaluator = u
          => MatchesFolderPattern(u) && ShouldDisplayFile(u);
        var folders = fs.CollectFolders(curUrl);
        foreach (Url folderUrl in folders)
        {
          var folder = LoadFolderElement<LingoFileBrowserNode>(parent, folderUrl, folderNodes);
          if (folder != null)
            LoadDelayedSubelements(folder, depth);
        }
        
        var files = fs.CollectFiles(curUrl);
        foreach (Url fileUrl in files)
        {
          LoadFileElement(parent, fileUrl, fileNodes);
        }

        // sort the collected nodes before adding them to treeview
        var addedNodes = new List<FileBrowserNode>();
        if (folderNodes.Count > 0)
        {
          parent.Folders.AddRange(folderNodes);
          addedNodes.AddRange(folderNodes);
        }
        if (fileNodes.Count > 0)
        {
          parent.Files.AddRange(fileNodes);
          if(DisplayTreeFiles)
            addedNodes.AddRange(fileNodes);
        }
        if (addedNodes.Count > 0)
          parent.Nodes.AddRange(SortFileBrowserList(addedNodes));

        if (parent.Files.Count == 0 && parent.Folders.Count == 0 && UseEmptyFolderPlaceHolders && !parent.IsLeaf)
          LoadEmptyFolderPlaceHolder(parent);

      }
      finally
      {
        if (parent.FileBrowser != null)
          parent.FileBrowser.EndUpdate();
      }
      if (parent.TreeView != null)
        parent.TreeView.EndUpdate();
    }
    
    protected override FileBrowserNode CreateFileBrowserNode1(FileBrowserNode parent, IUrl el)
    {
      // Every node is a LingoFileBrowserNode bound to this browser, whatever the parent or URL.
      return new LingoFileBrowserNode() { FileBrowser = this };
    }

    public override FileBrowserPaneView CreateFileBrowserPaneView()
    {
      return new LingoFileBrowserPaneView();
    }
    
    /// <summary>
    /// Without a file system only the no-root indicator is shown. Otherwise each project root
    /// folder becomes a root node: it is marked as a known folder, loaded at depth 0, selected, and
    /// expanded if AutoExpandRoot is set. With several roots, the last one stays selected.
    /// </summary>
    protected override void LoadRootElements()
    {
      TreeView.BeginUpdate();
      BeginUpdate();
      try
      {
        TreeView.Nodes.Clear();
        
        if(Rfs == null)
          LoadNoRootIndicator();
        else
        {
          foreach (IUrl folder in Project.RootFolders)
          {
            ((Url)folder).KnownFolder = true;
            var node = LoadRootElement(folder);
            LoadSubelements(node, 0);
            
            TreeView.SelectedNode = node as TreeNode;
            
            if (AutoExpandRoot)
              node.Expand();
          }
        }
      }
      finally
      {
        EndUpdate();
      }
      TreeView.EndUpdate();
    }
    #endregion

    #region iui listview item rep
    /// <summary>
    /// Formats one grid cell by column key. Column keys not handled here keep their default
    /// formatting.
    /// </summary>
    public virtual void FormatCell(IUrl url, string prop, DataGridViewCell cell, object val)
    {
      if(prop == "translationStatus")
      {
        var status = (FileTranslationStatus)val;
        // A status code not listed here keeps the default colour; the cell shows the status's
        // Display text in every case.
        switch (status.Code)
        {
          case "untranslated": cell.Style.ForeColor = Color.Red; break;
          case "in-progress": cell.Style.ForeColor = Color.SeaGreen; break;
          case "reviewed": cell.Style.ForeColor = Color.DarkGreen; break;
          case "completed": cell.Style.ForeColor = Color.DarkBlue; break;
          case "approved": cell.Style.ForeColor = Color.Black; break;
          case "bundled": cell.Style.ForeColor = Color.Chocolate; break;
        }
        cell.Value = status.Display;
        return;
      }
      if(prop == "diffStatus")
      {
        // The diff status comes from the project for the URL, not from val. An Empty status shows
        // a blank cell, and any other status shows its name.
        var status = Project.GetFileDiffStatus(url);
        if (status == XmlDiffStatus.Empty)
        {
          cell.Value = string.Empty;
          return;
        }
        cell.Value = status.ToString();
        return;
      }
      if(prop == "segmentCount")
      {
        // -1 is passed as the fallback for a value that cannot be read as an int. A negative count
        // is painted white on white, and its selection colours are set equal, so the value is
        // hidden both normally and when selected.
        var count = Value.GetIntValue(val, -1);
        if(count < 0)
        {
          cell.Style.ForeColor = cell.Style.BackColor = Color.White;
          cell.Style.SelectionForeColor = cell.Style.SelectionBackColor = cell.DataGridView.DefaultCellStyle.SelectionBackColor;
        }
        cell.Value = count;
        return;
      }
    }
    #endregion
    
    #region ui upate handling
    protected override void BuildStandardToolStripItems(ToolStrip strip)
    {
      // The info-bar toggle and its separator appear only when the info bar is enabled.
      if (EnableInfoBar)
      {
        new ViewToggleShowInfoBarCommand().AddTo(this, strip);
        Command.AddSeparatorTo(strip);
      }
      new ViewOpenSelectionCommand().AddTo(this, strip);
      new EditPropertiesCommand().AddTo(this, strip);      
      Command.AddSeparatorTo(strip);

      new FileCreateBundleCommand().AddTo(this, strip);
      new FileMergeBundleCommand().AddTo(this, strip);
      Command.AddSeparatorTo(strip);
      new ViewToggleShowConditionsCommand().AddTo(this, strip);
      new ViewToggleFoldersCommand().AddTo(this, strip);      
      Command.AddSeparatorTo(strip);
      new FileReplaceImageCommand().AddTo(this, strip);
      Command.AddSeparatorTo(strip);
      // The filter combo comes last. Setting StretchLastCombo to false keeps it from stretching,
      // which needs the strip to be a CustomToolStrip.
      Command.AddLabelTo(strip, " Filter: ");
      new ViewFilterFilesCommandCommand().AddTo(this, strip);
      ((CustomToolStrip)strip).StretchLastCombo = false;
    }    

    /// <summary>
    /// Returns true when a command is handled here; a false result leaves the command to other
    /// responders. Commands not matched below go to the base.
    /// </summary>
    public override bool OnCommand(CommandContext cc)
    {
      if (cc.Command is FileEditWithCaptureCommand)
      {
        // In the update pass, and only when this browser is the first responder, the primary
        // node's URL is filled in as the argument. False is still returned so another responder
        // handles the command.
        if (cc.InUpdate && Selection.PrimaryNode != null && cc.Command.Router.FirstResponder == this)
          cc.Argument = Selection.PrimaryNode.Url;
        return false;
      }
      if (cc.Command is FileCreateBundleCommand)
        return OnFileCreateBundleCommand(cc);
      if (cc.Command is FileMergeBundleCommand)
        return OnFileMergeBundleCommand(cc);      
      if (cc.Command is EditSelectAllCommand)
        return OnEditSelectAllCommand(cc);
      if (cc.Command is EditDeleteCommand)
        return OnEditDeleteCommand(cc);
      if (cc.Command is ToolsUploadStringsCommand)
        return OnToolsUploadStringsCommand(cc);
      if (cc.Command is ViewManageColumnsCommand)
        return OnViewManageColumnsCommand(cc);
      if (cc.Command is ToolsComputeStatisticsCommand)
        return OnToolsComputeStatisticsCommand(cc);
      // Returning false here keeps the browser from handling Open or the recent-project commands.
      if (cc.Command is FileOpenCommand)
        return false; // LingoFileBrowser should not have an Open command
      if (cc.Command is MenuRecentProjectsCommand)
        return false; // LingoFileBrowser should not show recent project commands
      if(cc.Command is FileBackupsSendCopyCommand)
        return OnFileBackupsSendCopyCommand(cc);

      return base.OnCommand(cc);
    }
    public override void SetupPropertiesDialog(PropertiesDialog dialog, Selection sel)
    {
      var urlList = sel.ToUrlList();
      // The project builds the properties dialog for all selected URLs.
      Project.SetupPropertiesDialog(dialog, urlList);
    }
    #endregion

    #region ui command handling
    protected override bool OnViewOpenSelectionCommand(CommandContext cc)
    {
      // The command is enabled only for a selected file that is not a folder, and that file
      // becomes the argument.
      if (cc.InUpdate)
      {
        cc.Enabled = SelectedFile != null && !SelectedFile.IsFolderPath;
        if(!cc.Enabled)
          return true;
        cc.Argument = SelectedFile;
      }
      // On the execute pass, XML files are parsed first as a check only; the parsed document is
      // discarded.
      if (!cc.InUpdate && (XmlDocumentWrapper.IsXmlFile(SelectedFile) || SelectedFile.HasExtensionIn("xml"))) // an .xml broken at its root too
        try
        {
          var doc = XDocument.Load(SelectedFile.ToFileSystemPath());
        }
        catch (System.Xml.XmlException)
        {
          // If the XML will not parse, the command opens the file's source URL marked "fixxml"
          // instead of the selected file.
          cc.Argument = new Url(Project.GetSourceUrl(SelectedFile)) { OpenAs = "fixxml" }; // fixed in the correction editor
        }
        
      return base.OnViewOpenSelectionCommand(cc);
    }
    
    /// <summary>
    /// The update pass needs a project, a selection and at least one TM connection. On execute, a
    /// confirmation is shown only when the upload dialog ends with OK; the count in it is the
    /// number of selected nodes.
    /// </summary>
    protected bool OnToolsUploadStringsCommand(CommandContext cc)
    {
      if (cc.InUpdate)
      {
        cc.Enabled = (Project != null && Selection.Nodes.Count > 0);
        cc.ToolTipText = "Upload all translated segments in the selected file(s) to the Translation Memory";
        if (cc.Enabled)
        {
          if (Project.ProjectTMController == null || Project.ProjectTMController.TMConnections.Count == 0)
            cc.Enabled = false;
        }
        return true;
      }
      var selectedFiles = Selection.Nodes.Select(node => node.Url);
      using(var dlg = new MultipleFileUploadProgressDialog(Project, Project.ProjectTMController, selectedFiles))
      {
        dlg.Caller = this;
        var result = dlg.Run(this);
        if (result != DialogResult.OK)
          return true;
      }
      UA.ConfirmOK(string.Format("Uploaded translations from {0} selected files", selectedFiles.Count()));
      return true;
    }

    /// <summary>
    /// Before bundling, dirty editors are saved. The command aborts if saving fails or the user's
    /// choice comes back as No. Folder nodes are expanded recursively to files that pass both
    /// MatchesPattern and ShouldDisplayFile. If nothing is collected, FilesToBundle is left at the
    /// dialog's own default.
    /// </summary>
    protected bool OnFileCreateBundleCommand(CommandContext cc)
    {
      if (cc.InUpdate)
      {
        cc.Enabled = (Project != null && Project.CanBundle && Selection.Nodes.Count > 0);
        return true;
      }
      DialogResult saveResults = DialogResult.None;
      if(!RootEditor.SaveDirtyContainedEditors(true, false, ref saveResults))
      {
        cc.Aborted = true;
        return true;
      }
      if(saveResults == DialogResult.No)
      {
        cc.Aborted = true;
        return true;
      }
      var files = new List<IUrl>();
      foreach(FileBrowserNode f in Selection.Nodes)
      {
        if(f.IsLeaf)
          files.Add(f.Url);
        else
          foreach(Url v in FileSystem.Shared.CollectFiles(f.Url, FileTreeOperation.Recursive))
        {
          if(MatchesPattern(v) && ShouldDisplayFile(v))
            files.Add(v);
        }
      }
      var cleanupEachSegment = true;
      using (var dlg = new BundleCreatorProgressDialog(Project, Project.ProjectTMController))
      {
        dlg.Caller = this;
        if (files.Count > 0)
          dlg.FilesToBundle = files;

        DialogResult result = dlg.Run(this);
        if (result != DialogResult.OK)
          return true;

        // After OK, the files the dialog actually bundled replace the collected list. The
        // per-segment cleanup flag is taken from the bundler, which must be a
        // ProjectSuggestionController.
        files = new List<IUrl>(dlg.BundledFiles);
        cleanupEachSegment = ((ProjectSuggestionController)dlg.Bundler).OnlyExactMatches;
      }
      // Editors are saved a second time after bundling. This call passes false as its first
      // argument, unlike the first call, and a failure aborts the command.
      if(!RootEditor.SaveDirtyContainedEditors(false, false))
      {
        cc.Aborted = true;
        return true;
      }
      
      using(var dlg = new NewBundleStatisticsDialog(Project,  cleanupEachSegment))
      {
        dlg.FilesForStatistics = files;
        dlg.Run(this);
        // The folder of the new bundle is sent through the shared file system with "default". The
        // view is then refreshed.
        FileSystem.Shared.SendFile("default", Project.NewBundleUrl.ToFolder());
      }
 
      CommandRouter.TryInvoke(this, this, new ViewRefreshCommand());
      
      return true;
    }
    
    /// <summary>
    /// The update pass needs a project that can merge. The execute pass picks one zip file in a
    /// dialog whose state is kept under "MergeBundlePicker".
    /// </summary>
    protected bool OnFileMergeBundleCommand(CommandContext cc)
    {
      if (cc.InUpdate)
      {
        cc.Enabled = (Project != null && Project.CanMerge);
        return true;
      }
      Url bundleUrl = null;
      
      // bundle picker dialog
      using (var dlg = new OpenFileDialog())
      {
        Dialog.AddFilterExtension(dlg, "Zip Archives", "zip");
        dlg.FilterIndex = 0;
        dlg.RestoreDirectory = true;
        dlg.Multiselect = false;
        Dialog.RestoreNamedFileDialog(dlg, "MergeBundlePicker");
        var result = dlg.ShowDialog();
        Dialog.StoreNamedFileDialog(dlg, "MergeBundlePicker");
        
        if (result != DialogResult.OK)
          return true;
        
        if (dlg.FileName.StartsWith("\\\\"))
          bundleUrl = new Url(string.Format("file://///{0}", dlg.FileName.Substring(2).Replace('\\','/')));
        else
          bundleUrl = new Url(dlg.FileName);
      }

      if(!bundleUrl.DoesFileExist())
      {
        UA.ReportException("The specified file is not a valid Lingo project bundle:" + Environment.NewLine + bundleUrl.ToUIString());
        return true;
      }
      using (var dlg = new BundleMergerProgressDialog(Project, Project.ProjectTMController, bundleUrl))
      {
        DialogResult result = dlg.Run(this);
        
        if (result != DialogResult.OK)
          return true;

        // When the merge changed no files, a warning is shown and the view is not refreshed; the
        // refresh runs only after a merge that changed something.
        if (dlg.Merger.ChangedFileCount == 0)
        {
          string message = string.Format("There were no relevant files found in the bundle, {0}", bundleUrl.ToFileSystemPath());
          UA.ReportWarning(message, "Nothing merged");
          return true;
        }
      }
      CommandRouter.TryInvoke(this, this, new ViewRefreshCommand());

      return true;
    }

    /// <summary>
    /// Delete is always disabled. The execute pass reports the command as handled so the base never
    /// deletes.
    /// </summary>
    protected bool OnEditDeleteCommand(CommandContext cc)
    {
      if (cc.InUpdate)
      {
        cc.Enabled = false;
        return true;
      }
      return true;
    }
    
    /// <summary>
    /// Enabled whenever a project is attached; on execute it selects every row in the list view.
    /// </summary>
    protected bool OnEditSelectAllCommand(CommandContext cc)
    {
      if(cc.InUpdate)
      {
        cc.Enabled = Project != null;
        return true;
      }
      ListView.SelectAll();
      return true;
    }

    // toggles between the folder tree and the file list
    protected override bool OnViewToggleFoldersCommand(CommandContext cc)
    {
      // Enabled only for projects with subfolders; the check mark shows folder mode.
      if (cc.InUpdate)
      {
        cc.Enabled = Project != null && Project.HasSubfolders;
        cc.Checked = DisplayFolders;
        return true;
      }

      this.ClearUI();

      // The selection is kept across the switch so it can be restored in whichever view becomes
      // active.
      var selection = new PersistentSelection(Selection.Nodes);
      DisplayFolders = !DisplayFolders;
      // DisplayFiles is always the opposite of DisplayFolders, so exactly one mode is active after
      // the toggle.
      DisplayFiles = !DisplayFolders;
      Reconfigure();
      RefreshFolderFiles();
      if (DisplayFiles)
      {
        ListView.Focus();
        ListView.LoadFiles();
        ListView.SetSelection(selection);
      }
      else
      {
        foreach(FileBrowserNode n in TreeView.Nodes)
          n.Expand();
        TreeView.Focus();
        TreeView.SetSelection(selection);
      }
      return true; 
    }

    /// <summary>
    /// The selected files are gathered on both passes. The update pass needs a selection, a project
    /// and at least one TM connection. Dirty editors must save before statistics are gathered.
    /// </summary>
    protected virtual bool OnToolsComputeStatisticsCommand(CommandContext cc)
    {
      var allSelectedFiles = GetSelectedFiles();
      
      if(cc.InUpdate)
      {
        cc.Enabled = allSelectedFiles.Count > 0 && Project != null 
          && Project.ProjectTMController != null && Project.ProjectTMController.TMConnections.Count > 0 ;
        return true;
      }
      if (!RootEditor.SaveDirtyContainedEditors())
      {
        cc.Aborted = true;
        return true;     
      }
      
      // The temporary .html location takes the project's report file name, so the opened editor
      // shows that name. A leftover file with the same name is deleted first.
      Url targetFile = Url.GenerateTemporary("html");
      targetFile.SetFileName(Project.ReportUrl.GetFileName());
      if (targetFile.DoesFileExist())
        FileSystem.Shared.DeleteFile(targetFile, true);

      try
      {
        XmlDocument statistics;
        using (var dlg = new GatherStatisticsProgressDialog(Project, Project.ProjectTMController, allSelectedFiles.Cast<IUrl>()))
        {
          dlg.Name = "Gathering Statistics...";
          DialogResult result = dlg.Run(this);
          // Cancelling or aborting the dialog ends the command as handled, without writing a
          // report.
          if (result == DialogResult.Cancel || dlg.Aborted)
            return true;
          statistics = dlg.Report;
        }
        // The report is written as XHTML and opened in a contained editor as html. Any exception
        // here is reported, and the method returns false.
        XmlDocumentWrapper.SaveAsXhtml(statistics, targetFile);
        
        targetFile.OpenAs = "html";
        RootEditor.OpenContainedEditor(targetFile);
        return true;
      }
      catch (Exception ex)
      {
        UA.ReportException("Failed to compute statistics for the selected files.\n\n"+ex.Message);
      }
      return false;

    }
    
    protected bool OnViewManageColumnsCommand(CommandContext cc)
    {
      if(cc.InUpdate)
      {
        // Enabled only while the flat file list is shown.
        cc.Enabled = DisplayFiles;
        return true;
      }
      using(new ManageBrowserColumnsDialog())
      {
      }
      return true;
    }

    /// <summary>
    /// Enabled only for files with an image extension. Files without a skeleton property file go to
    /// the base handler.
    /// </summary>
    protected override bool OnFileReplaceImageCommand(CommandContext cc)
    {
      if (cc.InUpdate)
      {
        cc.Enabled = SendFileProspect != null && SendFileProspect.HasExtensionIn(LingoProject.ImageExtensionList);
        return true;
      }
      bool hasSkeletonFile = FileSystem.GetFilePropertyFile(SendFileProspect).DoesFileExist();
      bool result;
      
      if (hasSkeletonFile)
      {
        // When an editor for the image is open, it is asked first to replace the background image;
        // if it handles the command, nothing else runs.
        Editor editor = RootEditor.FindContainedEditor(SendFileProspect);
        if (editor != null)
        {
          result = CommandRouter.TryInvoke(editor, this, new FileReplaceBackgroundImageCommand());
          if (result)
            return result;
        }
      }
      else
      {
        return base.OnFileReplaceImageCommand(cc);
      }
      
      // Otherwise the base replaces the image file, then the background image inside the skeleton
      // of the file's XLIFF is replaced and saved. The command aborts if there is no XLIFF or if
      // the replacement fails.
      result = base.OnFileReplaceImageCommand(cc);
      
      if (cc.Aborted)
        return result;
      
      var xliff = XliffFile.GetXliff(SendFileProspect);
      if (xliff == null)
      {
        cc.Aborted = true;
        return true;
      }
      XmlDocument doc = new XmlDocument();
      XmlDocumentWrapper.LoadWithoutDocType(doc, xliff.Skeleton);
      
      if (!doc.ReplaceBackgroundImage(SendFileProspect))
      {
        cc.Aborted = true;
        return true;
      }
      XmlDocumentWrapper.Save(doc, xliff.Skeleton);
      return true;
    }

    /// <summary>
    /// Handled only while focus is inside this browser. The update-pass caption uses the project's
    /// display name for the file.
    /// </summary>
    protected override bool OnFileBackupsSendCopyCommand(CommandContext cc)
    {
      if (!ContainsFocus)
        return false;
      
      if (cc.InUpdate)
      {
        cc.Enabled = Project != null && SendFileProspect != null;
        if (cc.Enabled)
        {
          string displayName = Project.GetDisplayName(SendFileProspect);
          cc.Caption = string.Format("Send copy of \"{0}\" to the Backups Folder",displayName);
        }
        return true;
      }

      // When a file with the added xlf extension exists, that file becomes the argument, so the
      // base copies it instead of the selected file.
      IUrl xlfUrl = SendFileProspect.AddExtension("xlf");
      if(xlfUrl.DoesExist())
        cc.Argument = xlfUrl;

      return base.OnFileBackupsSendCopyCommand(cc);
    }
    #endregion

    #region file-tag property integration
    /// <summary>
    /// Paths whose first segment starts with "fileTag" toggle one tag on the file. Segments 1 and 2
    /// give the tag type and name. A true value adds the tag, a false value removes it, and the
    /// list is written back to the project. All other paths go to the base.
    /// </summary>
    public override void SetProperty(FileBrowserNode node, PropertyPath path, object value)
    {
      if (path.TryGetAt(0).StartsWith("fileTag"))
      {
        StringList tags = Project.GetFileTagsForFile(node.Url);
        string tag = FileTagSetFile.FormatLongFileTag(path.TryGetAt(1), path.TryGetAt(2));
        bool tagged = Value.GetBooleanValue(value);
        if (tagged)
          tags.Add(tag);
        else
          tags.Remove(tag);
        
        Project.SetFileTagsForFile(node.Url, tags);
        return;
      }
      base.SetProperty(node, path, value);
    }
    
    /// <summary>
    /// For "prop" paths, project file properties come first, and a non-null result is returned as
    /// is. "tag:" columns list the file's tags of that type that also appear in FileTagCache: each
    /// name appears once, joined with ", ", for example "Admin, User".
    /// </summary>
    public override object TryGetProperty(FileBrowserNode node, PropertyPath path, object defaultValue)
    {
      if (path[0] == "prop")
      {
        string prop = path.TryGetAt(1);
        if (Project.IsFileProperty(node.Url, prop))
        {
          var result = Project.LookupFileProperty(node.Url, prop);
          if (result != null)
            return result;
        }
        else if (prop.StartsWith("tag:"))
        {
          // Removes the four-character prefix, so "tag:Audience" becomes "Audience".
          string fileTagType = prop.Remove(0, 4);
          var tagset = Project.GetFileTagsForFile(node.Url).Intersect(FileTagCache[fileTagType]);
          if (tagset.Count == 0)
            return string.Empty;
          var sl = new StringList(',');
          string tagName = null, tagType = null;
          foreach (var tag in tagset)
          {
            FileTagSetFile.SplitLongFileTag(tag, ref tagType, ref tagName);
            sl.AddUnique(tagName);
          }
          return sl.Save(", ");
        }
        // "N/A" is returned when the project gave no value for the status.
        if (prop == "translationStatus")
        {
          return "N/A";
        }
      }
      else if (path.TryGetAt(0) == "fileTag")
      {
        // For "fileTag" paths the result is true only when the file's tags contain the long tag
        // built from segments 1 and 2; a null tag list gives false.
        string tagType = path.TryGetAt(1);
        string tagName = path.TryGetAt(2);
        string fileTag = FileTagSetFile.FormatLongFileTag(tagType, tagName);
        StringList tags = Project.GetFileTagsForFile(node.Url);
        if (tags != null && tags.Contains(fileTag))
          return true;
        else
          return false;
      }
      return base.TryGetProperty(node, path, defaultValue);
    }
    
    #endregion file-tag property integration
    
  }
}
