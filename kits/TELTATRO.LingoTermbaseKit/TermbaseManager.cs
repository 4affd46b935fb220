/*
 * Manages the list of termbases available to the editor and handles the two termbase commands. On
 * construction the list is rebuilt from a saved list file of active termbases and, when SQL Server
 * Compact is available, from files found in the local and subscribed folders. Legacy database
 * files are converted along the way: each is exported to a temporary TBX file, which is then
 * imported into a new termbase copied from a template. Dialogs and lookups read and change the
 * list through the writable and reference termbase properties. Disposal writes the active
 * termbases back to the list file and then disposes each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using System.IO;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using TELTATRO.XmlKit;
using System.Linq;
using TELTATRO.Net3CoreKit;
using System.Xml.XPath;
using TELTATRO.SqlServerCompactKit;
using TELTATRO.SqlKit;
using TELTATRO.LingoTermbaseKit.DatabaseModel;

namespace TELTATRO.LingoTermbaseKit
{
	#region TermbaseManager
	public class TermbaseManager : ResponderController, IResponderController, ITermbaseAdminController, IDisposable
	{
		#region fields shlared globally for all instance
		/// <summary>
		/// Per-user folders under the application data path; new and converted termbases are
		/// created in the local one, and both folders are scanned at load.
		/// </summary>
		private static readonly IUrl smLocalDatabaseFolder = Url.CompanyUserApplicationDataPath.AddFolder("Termbases");
		private static readonly IUrl smSubscribedDatabaseFolder = Url.CompanyUserApplicationDataPath.AddFolder("SubscribedTermbases");

		/// <summary>
		/// List file holding the URLs of the termbases that were active at the last disposal.
		/// </summary>
		private static readonly IUrl smConfiguration = Url.CompanyUserApplicationDataPath.AddFileEscaped("LingoTermbases.list");


		#endregion
		#region fields

		private List<ITermbase> mTermbases;
		#endregion
		#region IResponder

		//----------------------------------------------------------
		/// <summary>
		/// Call OnXXXCommand for commands dispatched through CommandRouter.  
		/// This class handles <see cref="ToolsManageTermbasesCommand" />
		/// and <see cref="ToolsQuickAddTermbaseTermsCommand" />.
		/// </summary>
		/// <param name="cc">The command to dispatch.</param>
		/// <returns>
		/// True to consume the command, false otherwise.
		/// </returns>
		public virtual bool OnCommand(CommandContext cc)
		{
			// Each known command type goes to its own handler, whose result is returned; any other
			// command is left unconsumed.
			if (cc.Command is ToolsManageTermbasesCommand)
			{
				return OnToolsManageTermbasesCommand(cc);
			}

			if (cc.Command is ToolsQuickAddTermbaseTermsCommand)
			{
				return OnToolsQuickAddTermbaseTermsCommand(cc);
			}
			return false;
		}
		#endregion
		#region ITermbaseAdminController
		/// <summary>
		/// handler for ToolsManageTermbasesCommand
		/// </summary>
		/// <param name="cc"></param>
		/// <returns></returns>
		protected bool OnToolsManageTermbasesCommand(CommandContext cc)
		{
			// During an update pass only the enabled state is set, and the dialog runs only on a
			// real invocation; the command is consumed either way.
			if (cc.InUpdate)
			{
				cc.Enabled = true;
			}
			else
			{

				using (ManageTermbasesDialog mtb = new ManageTermbasesDialog())
				{


					mtb.TermbaseAdminController = this;
					DialogResult result = mtb.Run(Editor);
					if (result == DialogResult.Cancel)
					{
						return true;
					}
				}
			}
			return true;
		}


		protected bool OnToolsQuickAddTermbaseTermsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				// Quick add is enabled only while at least one termbase is loaded.
				cc.Enabled = Count > 0;
			}
			else
			{
				using (var qat = new AddTermDialog())
				{
					qat.TermbaseAdminController = this;
					qat.DestinationTermbase = WritableTermbase;
					qat.Language1 = LeftLanguage;
					qat.Language2 = RightLanguage;
					DialogResult result = qat.Run(Editor);
					if (result == DialogResult.Cancel)
					{
						return true;
					}
					// An edited concept is sent as a whole TBX entry: it replaces the template's
					// entries, is uploaded into the destination termbase, and that termbase is
					// saved. Otherwise only the two terms with their contexts are added.
					if (qat.ConceptEdited)
					{
						// the concept as the concept dialog left it: its definition, subject and other terms too
						var tbx = new TBXFile();
						tbx.LoadTemplate();
						tbx.TermEntries = new[] { qat.EntryNode };
						((Termbase)qat.DestinationTermbase).Upload(tbx.Document);
						qat.DestinationTermbase.Save();
					}
					else
					{
						qat.DestinationTermbase.Add(new TermbaseTerm(qat.Language1, qat.SourceTerm, qat.SourceContext), new TermbaseTerm(qat.Language2, qat.TargetTerm, qat.TargetContext));
					}
					// An editor that has the destination termbase open is told to reload so that
					// it shows the new terms.
					var editor = Editor.FindContainedEditor(qat.DestinationTermbase.SourceUrl);
					if (editor != null)
					{
						CommandRouter.TryInvoke(editor, this, new FileReloadCommand());
					}
				}
			}
			return true;
		}




		public string LeftLanguage { get; set; }
		public string RightLanguage { get; set; }


		public IEnumerable<ITermbase> Termbases { get { return mTermbases; } }


		public ITermbase WritableTermbase
		{
			get
			{
				// Only the first termbase marked writable is returned.
				return Termbases.Where(t => t.IsWritable).FirstOrDefault();
			}
			set
			{
				// Clearing every flag first leaves at most one writable termbase; a value that is
				// not in the list leaves none that the getter can find.
				mTermbases.ForEach(tb => tb.IsWritable = false);
				if (value != null)
				{
					value.IsWritable = true;
				}
			}
		}
		public IEnumerable<ITermbase> ReferenceTermbases
		{
			get
			{
				return Termbases.Where(t => t.IsActive);
			}
			set
			{
				// Each termbase becomes active exactly when it is contained in value, and null
				// deactivates all of them.
				mTermbases.ForEach(tb => tb.IsActive = value != null && value.Contains(tb) == true);
			}
		}



		public int Count { get { return mTermbases.Count; } }
		#endregion

		#region IEnumerable<KeyValuePair<string, ITermbaseEntry>>Termbases
		public IEnumerable<KeyValuePair<string, ITermbaseEntry>> SearchInTermbases(string str)
		{
			// Without both languages no lookup is made and the result is empty.
			if (String.IsNullOrEmpty(LeftLanguage) || String.IsNullOrEmpty(RightLanguage))
			{
				return new KeyValuePair<string, ITermbaseEntry>[0];
			}
			// The query is deferred, so active flags and lookups are evaluated when the caller
			// enumerates it: one Lookup per active termbase, with results concatenated in list
			// order.
			var affectedActiveTermbasesAndEntries =
				from tb in ReferenceTermbases
				from term in tb.Lookup(LeftLanguage, RightLanguage, str)
				select term;
			return affectedActiveTermbasesAndEntries;
		}

		#region dynamically modifing termbases
		public ITermbase AddTermbaseWithName(string name)
		{
			// A new termbase is a copy of the bundled template database, named after name with the
			// current extension and placed in the local folder; it is added to the list already
			// active.
			IUrl src = new Url("resources:Templates/Template.litdb3");
			IUrl dest = LocalDatabaseFolder.AddFileEscaped(name).ToExtension(Termbase.Extension);

			FileSystem.Shared.CopyFile(src, dest);
			Termbase tb = new Termbase(dest);
			tb.IsActive = true;
			mTermbases.Add(tb);


			return tb;
		}
		public void RemoveTermbase(ITermbase termbase)
		{
			// Only Termbase instances are accepted; any other ITermbase raises
			// ArgumentOutOfRangeException.
			Termbase tb = termbase as Termbase;
			if (tb == null)
			{
				throw new ArgumentOutOfRangeException("termbase");
			}
			IUrl src = tb.SourceUrl;
			// Any editor open on the file is closed, and the termbase is removed from the list
			// before it is disposed, so neither the editor nor later list operations use it; the
			// file is then recycled.
			if (this.Editor != null && Editor.RootEditor != null)
				Editor.RootEditor.CloseContainedEditor(src);
			mTermbases.Remove(tb);
			tb.Dispose();
			//recycle the file
			FileSystem.Shared.Recycle(src);
		}

		public ITermbase RenameTermbase(ITermbase termbase, string newname)
		{
			Termbase tb = termbase as Termbase;

			IUrl src = tb.SourceUrl;
			// The copy keeps the folder and extension and changes only the name. The new termbase
			// takes the old one's position in the list and is active. RemoveTermbase then closes,
			// disposes and recycles the old file, so the rename ends as a copy plus a removal.
			IUrl dst = src.ToFolder().AddFileEscaped(newname).ToExtension(src.Extension);
			FileSystem.Shared.CopyFile(src, dst);
			int idx = mTermbases.IndexOf(tb);
			tb = new Termbase(dst);
			tb.IsActive = true;
			mTermbases.Insert(idx, tb);
			RemoveTermbase(termbase);



			return tb;
		}

		#endregion
		#endregion

		internal static IUrl LocalDatabaseFolder { get { return smLocalDatabaseFolder; } }

		internal static IUrl SubscribedDatabaseFolder { get { return smSubscribedDatabaseFolder; } }



		#region ctor and Dispose
		public TermbaseManager(IResponder control)
			: this(control, string.Empty, string.Empty)
		{
		}

		public TermbaseManager(IResponder control, string leftLanguage, string rightLanguage)
			: base(control)
		{
			mTermbases = new List<ITermbase>();
			LeftLanguage = leftLanguage;
			RightLanguage = rightLanguage;
			LoadTermbases();

		}


		public int LoadTermbases(IEnumerable<Url> dictList)
		{
			if (dictList == null)
			{
				// Null means there is nothing to add, and the current count is returned.
				return mTermbases.Count;
			}

			foreach (IUrl db in dictList)
			{

				// A file with another extension is converted only if no file of the same name with
				// the current extension exists; when one does, neither branch applies and the old
				// file is skipped. Conversion exports the legacy database to a temporary temp.tbx
				// file derived from its URL and imports that file into a new termbase from
				// AddTermbaseWithName, which already adds it to the list. The temporary file is
				// deleted afterwards.
				if (db.Extension != Termbase.Extension && !db.RemoveExtension().AddExtension(Termbase.Extension).DoesFileExist())
				{
					TBXExportController tbxEx = new TBXExportController() { Termbase = CeTermbase.Create(db), Url = db.AddExtension("temp.tbx"), ExecContext = new ExecContext() };
					tbxEx.ExportOld();

					Termbase termbase = (Termbase)AddTermbaseWithName(db.RemoveExtension().GetFileName());
					TBXImportController tbxIm = new TBXImportController() { Termbase = termbase, Url = db.AddExtension("temp.tbx"), ExecContext = new ExecContext() };
					tbxIm.Import();

					FileSystem.Shared.Delete(db.AddExtension("temp.tbx"));
					continue;
				}
				if (db.Extension == Termbase.Extension)
				{
					ITermbase termbase = Termbase.Create(db);
					if (termbase != null)
					{
						mTermbases.Add(termbase);
					}
				}
			}
			return mTermbases.Count;
		}
		void UnloadTermbases()
		{

			mTermbases.Clear();
		}
		public int LoadTermbases()
		{
			// The saved list is read first and replaces the whole list, so the listed termbases
			// come first and are active.
			if (smConfiguration.DoesFileExist()) LoadConfiguration();

			UrlList dictFiles = new UrlList();
			IEnumerable<Url> urlsToLoad = null;

			// Without SQL Server Compact no folder is scanned and urlsToLoad stays null, so only
			// the termbases from the list file remain.
			if (IsAvailable("lingo"))
			{
				dictFiles.Add(smLocalDatabaseFolder.ToUrl());
				dictFiles.Add(smSubscribedDatabaseFolder.ToUrl());
				{
					UrlList localDbs = new UrlList();

					foreach (IUrl folder in dictFiles)
						FileSystem.Shared.CollectFiles(folder, localDbs, Url.ExtensionListToPatternList(Termbase.ExtensionList + ";" + CeTermbase.ExtensionList));

					// Files already loaded from the list are excluded by URL, so the scan adds
					// only termbases that are not listed there.
					IEnumerable<Url> currentUrls = Termbases.Cast<Termbase>().Select(tb => tb.SourceUrl.ToUrl());

					urlsToLoad = localDbs.Except(currentUrls);
				}
			}

			return LoadTermbases(urlsToLoad);
		}
		void LoadConfiguration()
		{
			UrlList urls = XmlDocumentWrapper.LoadUrlList(smConfiguration);

			mTermbases.Clear();


			foreach (Url url in urls)
			{
				// Listed files that no longer exist are skipped without any message.
				if (url.DoesFileExist())
				{

					if (url.Extension != Termbase.Extension && !url.RemoveExtension().AddExtension(Termbase.Extension).DoesFileExist())
					{
						var tbxEx = new TBXExportController() { Termbase = CeTermbase.Create(url), Url = url.AddExtension("temp.tbx"), ExecContext = new ExecContext() };
						tbxEx.ExportOld();

						var termbase = (Termbase)AddTermbaseWithName(url.RemoveExtension().GetFileName());
						var tbxIm = new TBXImportController() { Termbase = termbase, Url = url.AddExtension("temp.tbx"), ExecContext = new ExecContext() };
						tbxIm.Import();
						// Everything loaded from the list is marked active, matching what
						// SaveConfiguration stored.
						termbase.IsActive = true;
						FileSystem.Shared.Delete(url.AddExtension("temp.tbx"));

						continue;

					}
					if (url.Extension == Termbase.Extension)
					{
						ITermbase termbase = Termbase.Create(url);
						if (termbase != null)
						{
							termbase.IsActive = true;
							mTermbases.Add(termbase);
						}
					}
				}
			}
		}

		void SaveConfiguration()
		{
			// Only active termbases are written, so an inactive one is missing from the list next
			// time and comes back only through the folder scan.
			IEnumerable<IUrl> urls = Termbases.Cast<Termbase>().Where(tb => tb.IsActive).Select(tb => tb.SourceUrl);
			UrlList configuredTermbases = new UrlList(urls);

			XmlDocumentWrapper.SaveUrlList(configuredTermbases, smConfiguration);
		}

		public static bool IsAvailable(string type)
		{
			// Only the type lingo is known, and it depends on SQL Server Compact being available;
			// any other type gives false.
			if (type == "lingo")
			{
				return GlobalVariables.CheckSqlServerCompactAvailable();
			}
			return false;
		}

		#region Disposable
		protected bool Disposed { get; set; }
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		void Dispose(bool disposing)
		{
			// Calls after the first do nothing.
			if (Disposed)
			{
				return;
			}
			Disposed = true;
			if (disposing)
			{
				Clear();
			}
		}

		protected virtual void Clear()
		{
			// The list is saved before the termbases are disposed, while their active flags and
			// URLs can still be read.
			SaveConfiguration();
			mTermbases.ForEach(tb => tb.Dispose());
		}
		#endregion

		#endregion
	}

	#endregion
}
