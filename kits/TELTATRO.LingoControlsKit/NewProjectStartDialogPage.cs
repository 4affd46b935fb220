/*
 * Shows the Start page of the new-project wizard, where the user builds the list of source files,
 * or a single project, to translate. The Add button opens a filtered multi-select file dialog,
 * checks each extension, then passes the names to AddFiles, which skips duplicates and
 * unrecognised XML and keeps a project file as the only entry. Each grid row keeps its file as an
 * IUrl in Tag, which HasProjectFile, OnUpdateUI and OnValidateInput read back. After each add or
 * remove, RunOperation is called on the grid when the root dialog has an AcceptPropertyBag, and
 * then the buttons are refreshed. Moving forward runs per-file checks, and the first failure
 * cancels the page change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.FramePluginKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;


namespace TELTATRO.LingoControlsKit
{
	public class NewProjectStartDialogPage : Dialog
	{
		#region Controls
		/// <summary>
		/// One row per chosen file; each row's Tag holds the IUrl that InsertFile put there, which
		/// is what every reader of the grid casts back.
		/// </summary>
		private System.Windows.Forms.DataGridView sync_attribute_SourceFiles;
		private System.Windows.Forms.Button mAdd;
		private System.Windows.Forms.Button mRemove;
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// True when the plugin finds any FrameMaker version; this needs FrameMakerPlugin, which
		/// the constructor sets, to be non-null.
		/// </summary>
		protected bool IsFrameMakerInstalled
		{
			get
			{
				return FrameMakerPlugin.LookupHighestFrameMakerVersion() != null;
			}
		}

		protected FramePlugin FrameMakerPlugin { get; set; }

		/// <summary>
		/// True as soon as any row's Tag is an IUrl that IsProjectFile accepts; false for a null or
		/// empty grid and for rows whose Tag is not an IUrl.
		/// </summary>
		bool HasProjectFile
		{
			get
			{
				// There are no files, so there is no project name.
				if(sync_attribute_SourceFiles == null || sync_attribute_SourceFiles.RowCount == 0)
				{
					return false;
				}

				// Get the URLs of all of the project files in the list.
				// Enumerate all of the rows,
				IUrl firstProject = sync_attribute_SourceFiles.Rows.Cast<DataGridViewRow>()
					// Get each row with its tag.
					// Cast the tag as a URL.
					.Select(row => new
					{
						row,
						Url = row.Tag as IUrl
					})
					// Filter out the ones that are not projects.
					.Where(a => a.Url != null && IsProjectFile(a.Url))
					// Return only the Url.
					.Select(a => a.Url)
					// If any items match, return the first match.
					.FirstOrDefault();

				return firstProject != null;
			}
		}

		public NewProjectStartDialogPage()
		{
			InitializeComponent();

			HelpSystemCSHID = "Start_New_Project_Wizard_Source_Project_Page";

			// Created here so IsFrameMakerInstalled can be queried during validation.
			FrameMakerPlugin = new FramePlugin();
		}

		public override object GetDefaultValue(Control c)
		{
			return base.GetDefaultValue(c);
		}

		/// <summary>
		/// Handles both page buttons and returns true when the click was consumed; any other
		/// control goes to the base class.
		/// </summary>
		protected override bool OnControlClicked(Control c)
		{
			if (c == mRemove)
			{
				DeleteFiles();
				return true;
			}
			
			if (c == mAdd)
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					SetupFileDialog(dlg);
					// FilterIndex is set again after the restore step, so the stored
					// "SourceProjectFilter" choice overrides whatever RestoreFileDialog applied.
					RestoreFileDialog(dlg, "SourceProject");
					dlg.Title = "Select file(s) or project to translate:";
					dlg.FilterIndex = Registry.GetInt(
					 "SourceProjectFilter", 0);
					var result = dlg.ShowDialog();
					// Stored before the result is checked, so the dialog state is saved even when
					// the user cancels.
					StoreFileDialog(dlg, "SourceProject");

					if (result != DialogResult.OK)
					{
                        return true;
					}
                   
					// The chosen filter is remembered only on OK, and it is saved even if the
					// extension check below then rejects the selection.
					Registry.Set("SourceProjectFilter", dlg.FilterIndex);
                    // A single unsupported file rejects the whole selection, and nothing is added.
                    if (!ExtensionsOfFilesAreSupported(dlg.FileNames))
                    {
                        return false;
                    }
					AddFiles(dlg.FileNames);
					return true;
				}
			}

			return base.OnControlClicked(c);
		}

		protected override void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated(e);
			if(WizardDialog != null)
			{
				WizardDialog.WizardSubheading = "Select files or project to translate...";
				// The name matches the page that NewProjectWizardDialog registers as "Translation
				// Memory".
				WizardDialog.SetNextPage("Translation Memory");
			}

			mAdd.Select();
		}

		protected override void OnDialogInit(
		 EventArgs e)
		{
			// The '|' delimiter is the same one that NewProjectWizardDialog.SourceFiles uses to
			// split "attribute_SourceFiles".
			SetControlProperty(this.sync_attribute_SourceFiles, 
				"valueList", true);
			SetControlProperty(this.sync_attribute_SourceFiles, 
				"delimiter", "|");
			SetControlProperty(this.sync_attribute_SourceFiles, 
					"valueColumn", "rowTag");

			// Clone of StringListBoxCommon.
			sync_attribute_SourceFiles.RowHeadersVisible = false;
			sync_attribute_SourceFiles.AllowUserToResizeRows = false;
			// Overrides the designer's false, so the user can delete rows with the keyboard as
			// well as with Remove.
			sync_attribute_SourceFiles.AllowUserToDeleteRows = true;
			sync_attribute_SourceFiles.AllowUserToAddRows = false;
			sync_attribute_SourceFiles.BackgroundColor = Color.White;
			sync_attribute_SourceFiles.SelectionMode = 
				DataGridViewSelectionMode.FullRowSelect;

			sync_attribute_SourceFiles.Columns.Clear();
			DataGridViewTextBoxColumn stringCol = new 
				DataGridViewTextBoxColumn
			{
				// The File column takes the grid width minus 20, and the Filler column below takes
				// whatever width is left.
				Name = "File", HeaderText = "Files", 
				// Suppress automatic resizing of columns.
				MinimumWidth = 150,
				Width = sync_attribute_SourceFiles.Width - 20,
				AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet,
				Resizable = DataGridViewTriState.True,
				Visible = true, ReadOnly = true
			};
			sync_attribute_SourceFiles.Columns.Add(stringCol);

			DataGridViewTextBoxColumn filler = new
				DataGridViewTextBoxColumn
			{
				Name = "Filler",
				HeaderText = string.Empty,
				Visible = true, 
				ReadOnly = true,
				AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
			};
			sync_attribute_SourceFiles.Columns.Add(filler);

			base.OnDialogInit(e);
			
			InitProviders();															 
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
		}

		protected override void OnUpdateUI(Control c)
		{
			// Once a project is listed, no more files can be added until it is removed; Remove
			// needs a selection.
			mAdd.Enabled = !HasProjectFile;
			mRemove.Enabled = sync_attribute_SourceFiles.SelectedRows.Count > 0;

			base.OnUpdateUI(c);
		}

		protected override void OnValidateInput(CancelEventArgs e)
		{
			// Going back skips every check, so a half-built list can be left behind.
			if (WizardDialog.IsGoingBack)
			{
				base.OnValidateInput(e);
				return;
			}

			#region sync_attribute_SourceFiles

			if(this.sync_attribute_SourceFiles.RowCount == 0)
			{
				UA.ReportWarning("There are no source files or projects to" + 
				 " translate.");
				e.Cancel = true;
				return;
			}

			List<IUrl> imagesWithoutProperties = new List<IUrl>();

			// The loop stops at the first failing row, reports it and cancels, so the user sees
			// only one problem per attempt.
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.Rows)
			{
				IUrl test = row.Tag as IUrl;

				// A missing file is formatted into UA and then reported as an exception rather
				// than as a warning.
				if(!test.DoesFileExist())
				{
					UA.Format("Missing source file: {0}", 
						test.ToFileSystemPath());
					UA.ReportException();
					e.Cancel = true;
					return;
				}

				// Can't do projects in projects.
				// Make sure the extension is not a LingoProject extension.
				if(test.HasExtensionIn(LingoProject.ExtensionList))
				{
					UA.ReportWarning("Lingo project files can not be added" + 
					 string.Format(" to another Lingo project. Remove this" + 
					 " project from the list:\n\n{0}", 
					 test.ToFileSystemPath()));
					e.Cancel = true;
					return;
				}

				// Check for .NET 3.0 for archive files.
				if(test.IsFileArchive && 
				 !UA.CheckDotNetThree(String.Format("{0} file support", 
				 test.Extension)))
				{
					e.Cancel = true;
					return;
				}

				if(test.HasExtensionIn("fm;book") && !IsFrameMakerInstalled)
				{
					UA.ReportWarning("Adobe FrameMaker is required to" + 
					 " translate FrameMaker documents with the .fm and .book" + 
					 " extensions.");
					e.Cancel = true;
					return;
				}

				if(this.LackingOffice(test))
				{
					e.Cancel = true; // The message is reported by LackingOffice
					return;
				}

				// If it has an XML extension and it's not one of the image files
				// or archive files that require XML detection or one of the 
				// special XML files, then we want to make sure that it can be 
				// opened as an XML file. So, we attempt to open the file as an 
				// XML document.

				// If valid XML, don't worry about it anymore.
				// If not valid XML, report that it is invalid XML.

				bool checkForXml = !test.HasExtensionIn(CatapultCssFile.
				 ExtensionList) && !test.HasExtensionIn(LingoProject.
				 OfficeDocumentExtensionList) && !test.HasExtensionIn(
				 LingoProject.ImageExtensionList) &&
				 !test.IsFileArchive &&
				 !test.HasExtensionIn(CatapultProject.AllExtensionList) &&
				 !test.HasExtensionIn(CatapultTopicFile.HtmlExtensionList) &&
                 XmlDocumentWrapper.IsXmlFile(test);
				// The XML check covers only files that none of the exclusions above matched and
				// that XmlDocumentWrapper.IsXmlFile recognises.
				if(checkForXml)
				{
					XmlDocument checkXmlDoc = new XmlDocument( );
					try
					{
						// The file is parsed only to see whether it loads, and the document is
						// then discarded; an XmlException becomes an "Invalid XML" report.
						XmlDocumentWrapper.LoadWithoutDocType(checkXmlDoc, test);
					}
					catch (System.Xml.XmlException)
					{
						UA.ReportException(
							String.Format(
							"File should be XML but is not valid: {0}",
							test.ToUIString()),
							"Invalid XML");

						e.Cancel = true;
						return;
					}
				}

				// Collect the images that do not have a matching .prp file.
				if(test.HasExtensionIn(LingoProject.ImageExtensionList))
				{
					// An image counts as translatable only if its property file exists next to it.
					IUrl prp = FileSystem.Shared.GetFilePropertyFile(test);
					if(!prp.DoesFileExist())
					{
						imagesWithoutProperties.Add(test);
					}
				}
			} // end of foreach

			// If the number of images without a matching .prp file is the
			// same as the number of source files, none of the source files
			// can be translated.
			if(imagesWithoutProperties.Count == sync_attribute_SourceFiles.
			 RowCount)
			{
				UA.ReportWarning("Lingo only supports translating images" + 
				 " created by TorbeTra Capture.");
				e.Cancel = true;
				return;
			}

			#endregion

			base.OnValidateInput(e);
		}

		/// <summary>
		/// Wraps each registered translation-memory provider string in a Url and a DialogItem
		/// labelled with its plain path.
		/// </summary>
		protected void InitProviders()
		{
			#region Translation Memory-specific settings.
			var mProviderList = Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey);

			var tmitems = new DialogItemList();
			foreach(string s in mProviderList)
			{
				Url u = new Url(s);
				DialogItem item = new DialogItem(u, u.PlainPath);
				tmitems.Add(item);
			}
			#endregion
		}

		protected void InitTranslationMemory()
		{
			FindCallerEditor();
		}

		/// <summary>
		/// Adds the chosen paths while allowing at most one project; if the user accepts a project,
		/// the grid is cleared and any remaining paths are ignored.
		/// </summary>
		private void AddFiles(string[] p)
		{
			// Computes the index handed to InsertFile: one past the last entry of SelectedRows, or
			// RowCount when nothing is selected.
			int row = sync_attribute_SourceFiles.RowCount;
			if(sync_attribute_SourceFiles.SelectedRows.Count > 0)
			{
				row = sync_attribute_SourceFiles.SelectedRows[
				 sync_attribute_SourceFiles.SelectedRows.Count - 1].Index;
				row++; // Increment to add after the last selected row.
			}

			#region sync_attribute_SourceFiles

			// Compounded URL targets break if they are decoded then reencoded.
			UrlList files = new UrlList(this.GetList(sync_attribute_SourceFiles));
			bool rem = false;
			foreach(string s in p)
			{
				IUrl u = new Url(s);

				#region Make sure we only have one project.

				if(IsProjectFile(u))
				{
					// No prompt is shown for a lone project added to an empty grid; the prompt
					// appears only when other files are chosen with it or are already listed.
					if(p.Length > 1 || sync_attribute_SourceFiles.RowCount > 0)
					{
						rem = UA.ConfirmYesNo(String.Format(
						 "{0} is a project file.", u.Name) + Environment.NewLine + 
						 "If you want to translate this project," +
						 " the other individual files you have selected" +
						 " will be removed or ignored." +
						 Environment.NewLine +
						 "Click 'Yes' to translate this project," +
						 " or 'No' to skip it and translate the other files" +
						 " you have chosen.");
						// Answering No skips only this project, and the loop carries on with the
						// other paths.
						if(!rem)
						{
							continue;
						}

						// Rows are copied into a List first, because DeleteFiles removes them from
						// the Rows collection itself while it walks the list.
						DeleteFiles(new List<DataGridViewRow>(
						 sync_attribute_SourceFiles.Rows.Cast<DataGridViewRow>()
						));

						row = 0;
					}
				}

				#endregion

				// The duplicate check compares against the list as it was before this call.
				if(!files.Contains(u))
				{
					// If the selected file has an .xml extension, we must make sure
					// we can recognize it as one of the supported XML file types.
					if(u.HasExtensionIn("xml")
						&& XmlDocumentWrapper.GetFileType(u)
						   == KnownXmlFileType.Unknown)
					{
						UA.ReportException(
							String.Format(
							"{0} is not a supported XML file.",
							u.Name));
						continue;
					}

					InsertFile(row, u);
					row++;
				}

				// After a project is accepted, the loop ends even if the project itself was
				// skipped as a duplicate or as unsupported XML.
				if(rem)
				{
					break;
				}
			}

			if(RootDialog.AcceptPropertyBag != null)
			{
				RunOperation(sync_attribute_SourceFiles);
			}
			#endregion

			OnUpdateUI(null);
		}

		/// <summary>
		/// The extension test is case-sensitive EndsWith, so any extension ending in "prj" counts;
		/// book, MIF books, idml and mcapp also count as projects.
		/// </summary>
		private bool IsProjectFile(IUrl u)
		{
			if(u.Extension.EndsWith("prj"))
			{
				return true;
			}

			if(u.HasExtensionIn("book"))
			{
				return true;
			}

			if(u.IsMifBook())
			{
				return true;
			}

			if(u.HasExtensionIn("idml"))
			{
				return true;
			}


			if(u.HasExtensionIn("mcapp"))
			{
				return true;
			}

			return false;
		}

		private void DeleteFiles()
		{
			DeleteFiles(sync_attribute_SourceFiles.SelectedRows);
		}

		/// <summary>
		/// Removes each row in the list from the grid, then resyncs and refreshes the buttons just
		/// as AddFiles does.
		/// </summary>
		private void DeleteFiles(IList list)
		{
			for(int i = 0; i < list.Count; i++)
			{
				DataGridViewRow row = list[i] as DataGridViewRow;
				sync_attribute_SourceFiles.Rows.Remove(row);
			}

			if(RootDialog.AcceptPropertyBag != null)
			{
				RunOperation(sync_attribute_SourceFiles);
			}

			OnUpdateUI(null);
		}

		protected void InsertFile(int index, IUrl url)
		{
			DataGridViewRow row = AddRow(sync_attribute_SourceFiles, url);
			// The Tag is what the rest of the page reads the file back from.
			row.Tag = url;
		}

		/// <summary>
		/// Sets up the filters of the file dialog, so that the different
		/// sets of filters are visible here without run-time manipulation
		/// of the filter string.
		/// </summary>
		private void SetupFileDialog(OpenFileDialog dlg)
		{
			// The Flare project and package extensions are merged into one ';' list so that both
			// appear under a single "Flare Projects" filter.
			StringList allTranslationCandidates = new StringList(';');
			// The "all" filter comes first, so FilterIndex values count from it.
			Dialog.AddFilterAll(dlg);

			#region Flare Files

			allTranslationCandidates.Add(CatapultProject.FlareExtensionList);
			allTranslationCandidates.Add(CatapultProject.FlarePackageExtensionList);

			Dialog.AddFilterExtensionList(dlg, "Flare Projects", allTranslationCandidates.ToString());
			Dialog.AddFilterExtensionList(dlg, "Mimic Files", MimicLingoProject.TranslationCandidateExtensions);
			Dialog.AddFilterExtensionList(dlg, "Capture Images", LingoProject.ImageExtensionList);
			Dialog.AddFilterExtensionList(dlg, "TorbeTra Contributor Files", "mcdoc");
			Dialog.AddFilterExtensionList(dlg, "Microsoft Word Documents", LingoProject.WordDocumentExtensionList);
			Dialog.AddFilterExtensionList(dlg, "Microsoft PowerPoint Documents", LingoProject.PowerPointExtensionList);
			Dialog.AddFilterExtensionList(dlg, "HTML Documents", "htm;html");
			Dialog.AddFilterExtensionList(dlg, "Adobe FrameMaker Documents",
				FrameLingoProject.TranslationCandidateExtensions);
			Dialog.AddFilterExtensionList(dlg, "Adobe InDesign Documents", "idml");
			Dialog.AddFilterExtensionList(dlg, "XLIFF Files", XliffFile.ExtensionList);
			Dialog.AddFilterExtensionList(dlg, "Text Files", "txt");
			Dialog.AddFilterExtensionList(dlg, "Microsoft .NET Resource Files", "resx");
			Dialog.AddFilterExtensionList(dlg, "Rich Text Files", "rtf");
			Dialog.AddFilterExtensionList(dlg, "DITA Files", DitaLingoProject.TranslationCandidateExtensions);
			Dialog.AddFilterExtensionList(dlg, "Wordfast Files", "txml");
			Dialog.AddFilterExtensionList(dlg, "Trados Tag Files", "ttx");
			Dialog.AddFilterExtensionList(dlg, "SDL Xliff Files", "sdlxliff");
			Dialog.AddFilterExtensionList(dlg, "Lingo bundles", "zip");

			#endregion

			dlg.FilterIndex = Registry.GetInt("SourceProjectFilter", 0);

			dlg.Multiselect = true;
			dlg.RestoreDirectory = true;
		}

        /// <summary>
        /// Returns false on the first file whose extension is in none of these lists, after showing
        /// which extension and file were refused. The accepted set is kept apart from the filters
        /// in SetupFileDialog, so a change to one does not update the other.
        /// </summary>
        private bool ExtensionsOfFilesAreSupported(IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                IUrl iUrl = new Url(file);
                if (!(iUrl.HasExtensionIn(CatapultProject.FlareExtensionList) ||
                    iUrl.HasExtensionIn(CatapultProject.FlarePackageExtensionList) ||
                    iUrl.HasExtensionIn(MimicLingoProject.TranslationCandidateExtensions) ||
                    iUrl.HasExtensionIn(LingoProject.ImageExtensionList) ||
                    iUrl.HasExtensionIn(LingoProject.TranslationCandidateExtensions) ||
                    iUrl.HasExtensionIn("mcdoc") ||
                    iUrl.HasExtensionIn(LingoProject.WordDocumentExtensionList) ||
                    iUrl.HasExtensionIn(LingoProject.PowerPointExtensionList) ||
                    iUrl.HasExtensionIn("htm;html") ||
                    iUrl.HasExtensionIn(FrameLingoProject.TranslationCandidateExtensions) ||
                    iUrl.HasExtensionIn("idml") ||
                    iUrl.HasExtensionIn(XliffFile.ExtensionList) ||
                    iUrl.HasExtensionIn("txt") ||
                    iUrl.HasExtensionIn("resx") ||
                    iUrl.HasExtensionIn(DitaLingoProject.TranslationCandidateExtensions) ||
                    iUrl.HasExtensionIn("zip") ||
                    iUrl.HasExtensionIn("mcapp") ||
                    iUrl.HasExtensionIn("txml")))
                {

                    this.UA.ConfirmOK(String.Format("File extension \"{0}\" of the file \"{1}\" is not supported"
                        , iUrl.Extension.ToString(), iUrl.ToString()));
                    return false;
                }
            }


            return true;
        }

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; the grid's AllowUserToDeleteRows is set to false here and switched on
		/// later in OnDialogInit.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.sync_attribute_SourceFiles = new System.Windows.Forms.DataGridView();
			this.mAdd = new System.Windows.Forms.Button();
			this.mRemove = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.sync_attribute_SourceFiles)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(167, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Source Language Files or Project:";
			// 
			// sync_attribute_SourceFiles
			// 
			this.sync_attribute_SourceFiles.AllowUserToAddRows = false;
			this.sync_attribute_SourceFiles.AllowUserToDeleteRows = false;
			this.sync_attribute_SourceFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_SourceFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.sync_attribute_SourceFiles.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.sync_attribute_SourceFiles.Location = new System.Drawing.Point(12, 35);
			this.sync_attribute_SourceFiles.Name = "sync_attribute_SourceFiles";
			this.sync_attribute_SourceFiles.Size = new System.Drawing.Size(330, 258);
			this.sync_attribute_SourceFiles.TabIndex = 3;
			// 
			// mAdd
			// 
			this.mAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mAdd.Location = new System.Drawing.Point(348, 35);
			this.mAdd.Name = "mAdd";
			this.mAdd.Size = new System.Drawing.Size(106, 21);
			this.mAdd.TabIndex = 1;
			this.mAdd.Text = "Add...";
			// 
			// mRemove
			// 
			this.mRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mRemove.Location = new System.Drawing.Point(348, 62);
			this.mRemove.Name = "mRemove";
			this.mRemove.Size = new System.Drawing.Size(106, 21);
			this.mRemove.TabIndex = 2;
			this.mRemove.Text = "Remove";
			// 
			// NewProjectStartDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(466, 305);
			this.Controls.Add(this.mRemove);
			this.Controls.Add(this.mAdd);
			this.Controls.Add(this.sync_attribute_SourceFiles);
			this.Controls.Add(this.label1);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(434, 176);
			this.Name = "NewProjectStartDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Start";
			((System.ComponentModel.ISupportInitialize)(this.sync_attribute_SourceFiles)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
