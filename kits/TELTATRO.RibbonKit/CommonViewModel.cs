using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.RibbonKit {
	/// <summary>
	/// The data of the ribbon's controls, shared by the programs' view models: one <see cref="ControlData"/>
	/// per command, data type, label and tool tip title, made on first use.
	/// </summary>
	public static class CommonViewModel {
		static readonly Dictionary<string, ControlData> mControls = new Dictionary<string, ControlData>();
		static readonly ObservableCollection<ControlData> mRecentProjects = new ObservableCollection<ControlData>();
		static bool mUpdateQueued;

		#region Controls

		/// <summary>The data of a group or tab without a command, labelled label.</summary>
		public static ControlData GetControlData(string label) {
			ControlData data;
			if (!mControls.TryGetValue(label, out data)) {
				data = new ControlData { Label = label, ToolTipTitle = label };
				mControls[label] = data;
			}
			return data;
		}

		/// <summary>The data of a control running TCommand, labelled label.</summary>
		public static ControlData GetControlData<TCommand>(string label) where TCommand : Command, new() {
			return GetControlData<TCommand, ControlData>(label);
		}

		/// <summary>The TData of a control running TCommand, labelled label, with toolTipTitle (default: label) as its tool tip title.</summary>
		public static ControlData GetControlData<TCommand, TData>(string label, string toolTipTitle = null) where TCommand : Command, new() where TData : ControlData, new() {
			string key = typeof(TCommand).FullName + "|" + typeof(TData).Name + "|" + label + "|" + toolTipTitle;
			ControlData data;
			if (!mControls.TryGetValue(key, out data)) {
				data = new TData();
				data.LoadCommand(new TCommand());
				data.Label = label;
				data.ToolTipTitle = toolTipTitle ?? label;
				mControls[key] = data;
			}
			return data;
		}

		/// <summary>The spelling menu item that puts a suggestion in place of the misspelled word.</summary>
		public static ControlData SpellingReplaceWithThisText {
			get { return GetControlData<EditSpellingReplaceWithThisTextCommand, MenuItemData>("Replace with this text"); }
		}

		/// <summary>The spelling menu item that ignores the word everywhere.</summary>
		public static ControlData SpellCheckIgnoreAll {
			get { return GetControlData<ToolsSpellCheckIgnoreAllCommand, MenuItemData>("Ignore All"); }
		}

		#endregion
		#region Updates

		/// <summary>The main window's recent projects, each opening its project; see <see cref="UpdateRecentProjects"/>.</summary>
		public static ObservableCollection<ControlData> RecentProjects {
			get { return mRecentProjects; }
		}

		/// <summary>Fills <see cref="RecentProjects"/> from the main window's recent projects.</summary>
		public static void UpdateRecentProjects() {
			mRecentProjects.Clear();
			Application app = Application.Shared;
			if (app == null || app.PrimaryEditor == null)
				return;
			foreach (Url url in app.PrimaryEditor.GetRecentProjects()) {
				MenuItemData data = new MenuItemData();
				data.LoadCommand(new FileOpenRecentProjectCommand { DefaultArgument = url });
				data.Label = url.Name;
				data.ToolTipTitle = url.ToUIString();
				mRecentProjects.Add(data);
			}
		}

		/// <summary>Asks every control, once the dispatcher is idle, whether its command can run.</summary>
		public static void QueueUpdateUI() {
			if (mUpdateQueued)
				return;
			mUpdateQueued = true;
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate {
				mUpdateQueued = false;
				foreach (ControlData data in mControls.Values)
					data.UpdateUI();
			}));
		}

		#endregion
	}
}
