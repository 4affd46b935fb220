using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using TELTATRO.AppKit;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.FramePluginKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoControlsKit
{
   public partial class PostExportFileTagDialog : Dialog
   {
      public LingoProject Project { get; set; }


      public Dictionary<IUrl, StringList> NewTagSettings { get; protected set; }

      /// <summary>
      /// A nesting counter, not a flag, so loaders can call each other. While it is above zero,
      /// OnSelectedIndexChanged does not reload the tag lists.
      /// </summary>
      protected int DisableUpdate { get; set; }


      protected IUrl ReferenceFile
      {
         // The first selected row stands for the whole selection. Returns null when no row is
         // selected.
         get { return mFiles.SelectedRows.Count == 0 ? null : mFiles.SelectedRows[0].Tag as IUrl; }
      }


      protected FilesToTag Filter
      {
         get
         {
            // Radios are tested in order, and AllFiles is the fallback when neither of the other
            // two is checked.
            return mRecentlyCompleted.Checked ? FilesToTag.RecentlyCompleted : 
               (mAllCompleted.Checked ? FilesToTag.AllCompleted : FilesToTag.AllFiles);
         }
      }

      protected IFileTagProvider TagProvider { get; set; }


      protected IEnumerable<IUrl> SelectedFiles
      {
         get { return mFiles.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Tag as IUrl); }
      }

      protected string SelectedTagType
      {
         get
         {
            string selected = GetControlString(mTagTypes);

            if (selected == null)
            {
               // When the combo gives no string, the default type is used and also written back
               // into the combo.
               selected = DefaultTagType;
               SetControl(mTagTypes, selected);
            }

            return selected;
         }
      }

      protected string DefaultTagType { get; set; }
      protected string DefaultFileTag { get; set; }

      protected IDictionary<string, UrlList> TagSetLookup { get; set; }


      public PostExportFileTagDialog(LingoProject p)
      {
         Project = p;
         TagSetLookup = new Dictionary<string, UrlList>();

         InitializeComponent();

         // set our own properties to some defaults
         mFiles.Dock = DockStyle.None;
         mFiles.ShowEditingIcon = false;

         mCurrentTags.Dock = DockStyle.None;
         mCurrentTags.ShowEditingIcon = false;

         // and some handlers
         mNewTags.ItemCheck += mNewTags_ItemCheck;
         mAllFiles.CheckedChanged += FileFilter_CheckedChanged;
         mRecentlyCompleted.CheckedChanged += FileFilter_CheckedChanged;
         mAllCompleted.CheckedChanged += FileFilter_CheckedChanged;

         // TagProvider stays null when the project does not implement IFileTagProvider.
         // LoadTagTypes then shows only the placeholder entry.
         if (Project is IFileTagProvider)
         {
            TagProvider = Project as IFileTagProvider;
         }
      }


      protected PostExportFileTagDialog() : this(null) { }


      protected override bool OnControlClicked(Control c)
      {
         // "Keep Current Tags" is handled here without going to the base handler. Its Ignore
         // result, set in the designer, lets callers tell it apart from OK and Cancel.
         if (c == mAsIs)
         {
            return true;
         }

         return base.OnControlClicked(c);
      }


      protected override void OnDialogInit(EventArgs e)
      {
         base.OnDialogInit(e);

         // data is cell-driven, so we init first
         LoadFileColumns();
         LoadCurrentTagColumns();
         // This must run before LoadNewTagData, because it fills TagSetLookup.
         LoadTagTypes();

         // 0. generate the default tag set (if defaults are given)
         if (DefaultTagType != null)
         {
            SetControl(mTagTypes, DefaultTagType);
         }

         // 1. Initially we display the recently completed file set
         LoadFileData();

         // 2. let's select the first row and show data for it
         if (mFiles.RowCount > 0)
         {
            mFiles.Rows[0].Selected = true;

            // Called directly rather than left to the selection change.
            LoadCurrentTagData(SelectedFiles);

            // preload the new tag set
            if (mTagTypes.Items.Count > 0)
            {
               mTagTypes.SelectedIndex = 0;
               LoadNewTagData(SelectedTagType);
            }
         }
      }

      protected override void OnDialogVisible(EventArgs e)
      {
         // Fallback order is Recently Completed, then All Completed, then All Files. Each Checked
         // = true reloads the file list through FileFilter_CheckedChanged.
         if (Project.RecentlyCompleted.Count() == 0)
         {
            mRecentlyCompleted.Enabled = false;
            
            // don't leave it checked if it's disabled
            mRecentlyCompleted.Checked = false;

            if (Project.AllCompleted.Count() == 0)
            {
               mAllCompleted.Enabled = false;
               mAllCompleted.Checked = false;

               mAllFiles.Checked = true;
            }
            else
            {
               mAllCompleted.Checked = true;
            }
         }

         base.OnDialogVisible(e);
      }


      protected override void OnSelectedIndexChanged(Control c)
      {
         if (DisableUpdate > 0)
         {
            base.OnSelectedIndexChanged(c);
            return;
         }

         // The current tags grid is display only, so selecting in it changes nothing.
         if (c == mCurrentTags)
         {
            return;
         }

         if (c == mTagTypes)
         {
            LoadNewTagData(SelectedTagType);
            return;
         }
         
         if (c == mFiles)
         {
            // The new-tag check marks depend on ReferenceFile, so both lists follow a change of
            // file selection.
            LoadCurrentTagData(SelectedFiles);
            LoadNewTagData(SelectedTagType);
            return;
         }
         
         if (c == mCurrentTags)
         {
            return;
         }

         base.OnSelectedIndexChanged(c);
      }


      protected override void OnUpdateUI(Control c)
      {
         base.OnUpdateUI(c);
      }


      protected override void OnValidateInput(CancelEventArgs e)
      {
         base.OnValidateInput(e);

         // it's always ok, this is a technical separation with no meaningful business rules
      }

      /// <summary>
      /// ItemCheck fires before the item's state changes, so the new state has to come from
      /// e.NewValue, not from the list.
      /// </summary>
      void mNewTags_ItemCheck(object sender, ItemCheckEventArgs e)
      {
         string tag = mNewTags.Items[e.Index].ToString();
         
         // do it for all selected files
         foreach (IUrl f in SelectedFiles)
         {
            // create a new StringList if not present
            if (!NewTagSettings.ContainsKey(f))
            {
               NewTagSettings[f] = new StringList(',');
            }
            
            // and then Add or Remove the value
            if (e.NewValue == CheckState.Checked)
            {
               // AddUnique keeps a tag from being stored twice when several selected files already
               // carry it.
               NewTagSettings[f].AddUnique(tag);
            }
            else
            {
               NewTagSettings[f].RemoveAll(tag);
            }
         }
      }

      void FileFilter_CheckedChanged(object sender, EventArgs e)
      {
         RadioButton b = (RadioButton) sender;

         // Switching radios also raises CheckedChanged on the button being unchecked; only the
         // newly checked one reloads, so each switch loads the list once.
         if (b.Checked)
         {
            // Reloading rebuilds NewTagSettings from the project, so tag changes made under the
            // previous filter are dropped.
            LoadFileData();

            // we select the first row whenever this happens
            // so that it'll make sure the data is up to date
            if (mFiles.RowCount > 0)
            {
               mFiles.ClearSelection();
               mFiles.Rows[0].Selected = true;
            }
         }
      }


      void CacheCurrentTagData()
      {
         // clear any cached settings, this will make sure our settings cache it's not influenced by previous settings
         NewTagSettings = new Dictionary<IUrl, StringList>();

         // and prefill it with  all files set to their current or default values, so we capture ALL
         var results = mFiles.Rows.Cast<DataGridViewRow>().Select(r => new { Row = r, File = r.Tag as IUrl })
                             .Where(a=>!NewTagSettings.ContainsKey(a.File))
                             .Select(a => new {File = a.File, Tags = Project.GetFileTagsForFile(a.File)});
         
         // The Where above runs lazily inside this loop, so it sees keys added on earlier passes;
         // a file that appears in two rows keeps the tags from its first row only.
         foreach (var a in results)
         {
            // After this, every file in mFiles is a key in NewTagSettings. LoadNewTagData indexes
            // the map by ReferenceFile and relies on that key being there.
            NewTagSettings[a.File] = a.Tags;
         }
      }


      void LoadFileColumns()
      {
         try
         {
            // prevent updating while loading (or values will be lost!)
            ++DisableUpdate;
            mFiles.SuspendLayout();

            mFiles.Columns.Clear();

            var c = mFiles.AddStandardTextColumn("File", "File");
            c.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         }
         finally
         {
            mFiles.ResumeLayout();
            --DisableUpdate;
         }
      }


      void LoadCurrentTagColumns()
      {
         try
         {
            mCurrentTags.SuspendLayout();

            mCurrentTags.Columns.Clear();
            mCurrentTags.AddStandardTextColumn("TagSet", "Tag Set");
            mCurrentTags.AddStandardTextColumn("TagName", "Tag");
            mCurrentTags.AddFillerColumn();
            
            // value column has to be 2cols, as the third (filler) is considered the docked one
            SetControlProperty(mCurrentTags, "valueColumn", "Tag");
         }
         finally
         {
            mCurrentTags.ResumeLayout();
         }
      }


      void LoadFileData()
      {
         try
         {
            // prevent updating while loading (or values will be lost!)
            ++DisableUpdate;
            mFiles.SuspendLayout();
            mFiles.Rows.Clear();

            // 1. which filter to use?
            IEnumerable<IUrl> list = Project.RecentlyCompleted;

            if (Filter == FilesToTag.AllCompleted)
            {
               list = Project.AllCompleted;
            }

            if (Filter == FilesToTag.AllFiles)
            {
               list = Project.CollectFiles().Cast<IUrl>();
            }

            // 2. add them all to the list
            foreach (IUrl f in list)
            {
               DataGridViewRow r = mFiles.Rows[mFiles.Rows.Add()];
               r.Tag = f;
               
               // and write the cell contents
               DataGridViewCell c = r.Cells["File"];
               // The cell shows the path relative to TargetFolder, while the row Tag keeps the
               // full IUrl that is used as the NewTagSettings key.
               c.Value = f.ToRelative(Project.TargetFolder).ToUIString();
               c.Tag = f;
            }

            // 3. cache all current tag data, so we don't "loose" tags during switches between sets
            CacheCurrentTagData();
         }
         finally
         {
            mFiles.ResumeLayout();
            --DisableUpdate;
         }
      }


      void LoadCurrentTagData([NotNull] IEnumerable<IUrl> selectedFiles)
      {
         try
         {
            mCurrentTags.SuspendLayout();
            mCurrentTags.Rows.Clear();

            // 1. let's see if all files have the same tags...
            StringList result = null;

            foreach (IUrl url in selectedFiles)
            {
               // use callback to see if it also provides some info
               StringList tmp = Project.GetFileTagsForFile(url);
            
               // With no selected files, result stays null and the "(no current tags)" note is
               // shown.
               if (result == null)
               {
                  result = tmp;
               }
               else if (!tmp.Equals(result))
               {
                  // if we get different results, we can abort right here
                  mCurrentTags.Rows.Clear();
                  mCurrentTags.SetEmptyNote("(multiple files with different tags)");
                  return;
               }
            }

            // so let's display it
            mCurrentTags.ResetEmptyNote();

            if (result == null || result.Count == 0)
            {
               mCurrentTags.SetEmptyNote("(no current tags)");
               return;
            }

            // sort it
            result.Sort();

            foreach (string tag in result)
            {
               // fill line
               string tagSet = "";
               string tagName = "";
               // The long tag is split into its set and name parts for the two columns. The full
               // tag is kept in the row Tag.
               FileTagSetFile.SplitLongFileTag(tag, ref tagSet, ref tagName);

               DataGridViewRow r = mCurrentTags.Rows[mCurrentTags.Rows.Add()];
               r.Cells["TagSet"].Value = tagSet;
               r.Cells["TagName"].Value = tagName;
               r.Tag = tag;
            }
         }
         finally
         {
            mCurrentTags.ResumeLayout();
         }
      }


      void LoadNewTagData([NotNull] string selectedType)
      {
         try
         {
            // at first let's collect all available tags
            mNewTags.SuspendLayout();
            ClearList(mNewTags);

            // if we don't have a selected type, we quickly leave this method...
            if (String.IsNullOrEmpty(selectedType) || !TagSetLookup.ContainsKey(selectedType))
            {
               return;
            }

            // 1. generate set of sets (no real set, but the union of two sets, so no duplicates!)
            UrlList sets = TagSetLookup[selectedType];

            IEnumerable<string> tags = null;
            foreach (Url f in sets)
            {
               StringList newTags = TagProvider.CollectFileTagNames(selectedType, f.NameWithoutExtension);
               // Union drops duplicates, so a tag defined in two set files is listed once.
               tags = tags == null ? newTags : tags.Union(newTags);
            }

            // 2. let's add them to the list (and add checked for ones on the first file)
            StringList currentTags = ReferenceFile == null ? new StringList() : NewTagSettings[ReferenceFile];

            var sorted = tags.OrderBy(x => x);

            foreach (string tag in sorted)
            {
               mNewTags.Items.Add(tag, currentTags.Contains(tag));
            }
         }
         finally
         {
            mNewTags.ResumeLayout();
         }
      }


      void LoadTagTypes()
      {
         try
         {
            mTagTypes.SuspendLayout();
            ClearList(mTagTypes);

            StringList types = TagProvider == null ? null : TagProvider.GetFileTagTypes();

            if (types == null || types.Count == 0)
            {
               // again a custom data item, so we can show a comment
               // (note: data cannot be null as we can't take it back then)
               DialogItem item = new DialogItem(null, "(no tag sets available)");
               mTagTypes.Items.Add(item);
               mTagTypes.SelectedIndex = 0;
               return;
            }

            types.Sort();
            foreach (string type in types)
            {
               AddList(mTagTypes, type);
               // The set files are looked up once per type here and reused by every LoadNewTagData
               // call.
               TagSetLookup[type] = TagProvider.CollectFileTagSets(type);
            }

            // and let's immediately set it to the first
            mTagTypes.SelectedIndex = 0;
         }
         finally
         {
            mTagTypes.ResumeLayout();
         }
      }
   }
}
