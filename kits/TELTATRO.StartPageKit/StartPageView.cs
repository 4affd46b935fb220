using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.StartPageKit {
	/// <summary>
	/// The content of the start page: a list of tasks (commands) and the list of recent projects.
	/// </summary>
	public class StartPageView : UserControl {
		readonly FlowLayoutPanel mTasks = NewList(DockStyle.Top);
		readonly FlowLayoutPanel mRecent = NewList(DockStyle.Fill);
		readonly GroupBox mRecentBox = new GroupBox { Text = "Recent", Dock = DockStyle.Fill, Padding = new Padding(8) };

		/// <summary>An empty page.</summary>
		public StartPageView() {
			BackColor = SystemColors.Window;
			GroupBox tasks = new GroupBox { Text = "Tasks", Dock = DockStyle.Top, Padding = new Padding(8), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			tasks.Controls.Add(mTasks);
			mRecentBox.Controls.Add(mRecent);
			Controls.Add(mRecentBox);
			Controls.Add(tasks);
		}

		static FlowLayoutPanel NewList(DockStyle dock) {
			return new FlowLayoutPanel { Dock = dock, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, AutoSize = true };
		}

		/// <summary>The box of the recent list; its text is the list's title.</summary>
		public Control RecentListControl {
			get { return mRecentBox; }
		}

		/// <summary>Where the program's news are published; the page does not download them (no network).</summary>
		public IUrl DownloadUrl { get; set; }

		/// <summary>Adds a link running command to the tasks.</summary>
		public ControlCell AddTask(Command command) {
			ControlCell cell = new ControlCell(command);
			mTasks.Controls.Add(cell);
			return cell;
		}

		/// <summary>Lists urls (recent projects), each opened by a click, and a link to open another project.</summary>
		public void LoadRecentList(UrlList urls) {
			mRecent.Controls.Clear();
			foreach (Url u in urls) {
				FileOpenRecentProjectCommand open = new FileOpenRecentProjectCommand();
				open.DefaultArgument = u;
				ControlCell cell = new ControlCell(open);
				cell.Text = u.NameWithoutExtension;
				cell.ToolTipText = u.ToUIString();
				mRecent.Controls.Add(cell);
			}
			if (urls.Count == 0)
				mRecent.Controls.Add(new Label { Text = "No recent projects", AutoSize = true, ForeColor = SystemColors.GrayText });
			ControlCell other = new ControlCell(new FileOpenCommand());
			other.Text = "Open a Project...";
			mRecent.Controls.Add(other);
		}
	}
}
