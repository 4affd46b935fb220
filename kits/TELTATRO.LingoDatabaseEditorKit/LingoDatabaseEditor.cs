/*
 * Abstract base for editors that open a database file and show its contents through a child
 * grid-view editor placed on a single properties page. Subclasses supply the database wrapper, the
 * grid editor and a basic page. On open, the wrapper is created and connected if there is one.
 * When property pages load, the grid editor is created and placed on an "Entries" search page, and
 * saving is then handed to that editor. A static factory picks a concrete editor from a URL's
 * OpenAs value or its extension.
 */
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoDatabaseEditorKit
{
	public abstract class LingoDatabaseEditor : PropertiesEditor
	{
		/// <summary>
		/// Set in OnOpened from CreateDatabaseWrapper and may stay null, which each use here
		/// checks; it is disposed along with the editor.
		/// </summary>
		public IDatabaseWrapper DatabaseWrapper { get; protected set; }
		/// <summary>
		/// Created in LoadPropertyPages; while it is non-null, SaveTo and OnSaved are routed to it.
		/// </summary>
		protected Editor DataEditor { get; set; }
		protected abstract IDatabaseWrapper CreateDatabaseWrapper();

		protected abstract Editor CreateGridViewEditor();
		protected abstract Dialog CreateBasicPage();

		public override string TypeLabel
		{
			get
			{
				return "Database Editor";
			}
		}

		/// <summary>
		/// The type label goes on the strip only when no menu strip can be used, and the info-bar
		/// toggle appears only when the info bar is enabled.
		/// </summary>
		protected override void BuildStandardToolStripItems(ToolStrip strip)
		{
			if (!CanUseMenuStrip && TypeLabel != null)
			{
				AddLabelTo(strip, TypeLabel);
			}

			if (EnableInfoBar)
			{
				(new ViewToggleShowInfoBarCommand()).AddTo(this, strip);
			}

			(new EditNewCommand()).AddTo(this, strip);
			(new ViewSearchFilterCommand()).AddTo(this, strip);
		}

		public override string RegistryRoot
		{
			get { return "LingoDatabaseEditor"; }
		}

		public LingoDatabaseEditor()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && DatabaseWrapper != null)
			{
				DatabaseWrapper.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Example: a URL named "Glossary.litdb" with Modified nonzero gives the title "Glossary*".
		/// </summary>
		public override string ComputeTitle()
		{
			if (CurrentUrl != null)
			{
				string title = CurrentUrl.NameWithoutExtension;
				if (Modified != 0)
					title += "*";
				return title;
			}
			else
			{
				return base.ComputeTitle();
			}
		}

		public override void Init()
		{
			base.Init();
		}

		/// <summary>
		/// Runs after the base sets its defaults, leaving only plain Save enabled.
		/// </summary>
		protected override void PostInitCapabilities()
		{
			base.PostInitCapabilities();

			CanSaveAs = false;
			CanSaveTo = false;
			CanSave = true;
			CanAutoReload = false;
		}

		/// <summary>
		/// An explicit OpenAs of "litdb" wins, and with no OpenAs a "litdb" extension is accepted.
		/// Any other URL gives null, including a "litdb" file whose OpenAs names another type.
		/// </summary>
		public static Editor CreateEditor(IUrl url)
		{
			if (url.OpenAs == "litdb") // this is the OpenAs attributes
			{
				return new LingoTermbaseDatabaseEditor();
			}

			if (string.IsNullOrEmpty(url.OpenAs) && url.HasExtensionIn("litdb")) // and this is for the already supported extension.
			{
				return new LingoTermbaseDatabaseEditor();
			}

			return null;
		}

		protected override void OnOpened()
		{
			// The wrapper must receive ExecContext and ComputeFullCount before Connect is called.
			DatabaseWrapper = CreateDatabaseWrapper();
			if (DatabaseWrapper != null)
			{
				DatabaseWrapper.ExecContext = ExecContext;
				DatabaseWrapper.ComputeFullCount = true;
				DatabaseWrapper.Connect();
			}

			SmallImage = SmallTypeImage = ApplicationResources.Shared.ExternalImageManager.GetSmallImageForExtension(CurrentUrl);

			base.OnOpened();
		}

		protected override void OnSaved()
		{
			base.OnSaved();
			if (DataEditor != null)
				DataEditor.OnParentSaved();
		}

		/// <summary>
		/// With a grid editor present, having nothing to save counts as success; otherwise the grid
		/// editor's own SaveTo result is returned.
		/// </summary>
		public override bool SaveTo(IUrl url)
		{
			if (DataEditor != null)
			{
				return !DataEditor.HasChangesToSave() || DataEditor.SaveTo(url);
			}
			return base.SaveTo(url);

		}

		/// <summary>
		/// DataEditor stays null until this runs. With only the one page added, the tab strip is
		/// hidden.
		/// </summary>
		protected override void LoadPropertyPages()
		{
			StartupPage = "Entries";

			DataEditor = CreateGridViewEditor();
			SearchDialogPage dsp = new SearchDialogPage
			{
				GridViewEditor = DataEditor
			};
			PropertiesDialog.AddPage(dsp, "Entries");
			PropertiesDialog.TabSheet.HideTabs = true;
		}

		public override void SetProperty(PropertyPath path, object value)
		{
			string scope =	path.TryGetAt(0);
			string property = path.TryGetAt(1);

			base.SetProperty(path, value);
		}

		/// <summary>
		/// Only attribute/LeftLanguage and attribute/RightLanguage are transformed: a string value
		/// is replaced by its full name from XmlLanguageManager, and a non-string value comes back
		/// as null.
		/// </summary>
		public override object TryGetProperty(PropertyPath path, object defValue)
		{
			string scope = path.TryGetAt(0);
			string property = path.TryGetAt(1);

			if (scope == "attribute")
			{
				if (property == "LeftLanguage" || property == "RightLanguage")
				{
					string value = base.TryGetProperty(path, defValue) as string;
					if (value != null)
					{
						return XmlLanguageManager.Shared.GetFullName(value);
					}
					return value;
				}
				else
				{
					return base.TryGetProperty(path, defValue);
				}
			}
			else
			{
				return base.TryGetProperty(path, defValue);
			}
		}
	}
}
