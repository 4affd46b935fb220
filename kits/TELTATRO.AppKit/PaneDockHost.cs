using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Docks panes inside a host control, each with a splitter. The main dock of an editor puts each pane
	/// into a group of its own at the pane's side, inside the host's other docked bars, around the control
	/// that fills the rest; the panes installed into a group stack inside it, the first one filling it.
	/// </summary>
	internal class PaneDockHost : IPaneDock {
		readonly Control mHost;
		readonly Control mFill;
		readonly bool mIsGroup;
		readonly PaneDockHost mOwner;
		readonly List<Pane> mPanes = new List<Pane>();
		readonly List<PaneDockHost> mGroups = new List<PaneDockHost>();
		readonly Dictionary<Control, Splitter> mSplitters = new Dictionary<Control, Splitter>();

		/// <summary>The main dock of host, where fill takes the space the panes leave.</summary>
		public PaneDockHost(Control host, Control fill) {
			mHost = host;
			mFill = fill;
		}

		PaneDockHost(Control host, PaneDockHost owner) {
			mHost = host;
			mOwner = owner;
			mIsGroup = true;
		}

		/// <summary>Every pane of this dock and of the groups in it.</summary>
		public IEnumerable<Pane> Panes {
			get {
				foreach (Pane p in mPanes)
					yield return p;
				foreach (PaneDockHost g in mGroups)
					foreach (Pane p in g.Panes)
						yield return p;
			}
		}

		/// <summary>The pane named name, or null.</summary>
		public Pane FindPane(string name) {
			foreach (Pane p in Panes)
				if (p.Name == name)
					return p;
			return null;
		}

		/// <summary>Docks pane (in a group of its own when this is a main dock) unless a pane of that name is installed.</summary>
		public Pane InstallPane(Pane pane) {
			Pane old = FindPane(pane.Name);
			if (old != null)
				return old;
			if (!mIsGroup) {
				Panel group = new Panel();
				group.Dock = pane.Dock == DockStyle.Fill || pane.Dock == DockStyle.None ? DockStyle.Left : pane.Dock;
				group.Width = pane.Width;
				group.Height = pane.Height;
				PaneDockHost host = new PaneDockHost(group, this);
				mGroups.Add(host);
				Add(group);
				return host.InstallPane(pane);
			}
			mPanes.Add(pane);
			pane.PaneDock = this;
			if (mPanes.Count == 1) {
				pane.Dock = DockStyle.Fill;
				mHost.Controls.Add(pane);
			} else {
				if (pane.Dock == DockStyle.Fill || pane.Dock == DockStyle.None)
					pane.Dock = DockStyle.Bottom;
				Add(pane);
			}
			return pane;
		}

		void Add(Control c) {
			Splitter s = new Splitter();
			s.Dock = c.Dock;
			mSplitters[c] = s;
			mHost.Controls.Add(s);
			mHost.Controls.Add(c);
			Arrange();
		}

		/// <summary>Docks the host's other bars first (outermost) and the filling control last.</summary>
		void Arrange() {
			Control fill = mIsGroup ? (mPanes.Count > 0 ? mPanes[0] : null) : mFill;
			foreach (Control c in mHost.Controls.Cast<Control>().ToList())
				if (c != fill && !(c is MdiClient) && !mSplitters.ContainsKey(c) && !mSplitters.ContainsValue(c as Splitter))
					c.SendToBack();
			if (fill != null)
				fill.BringToFront();
		}

		void Remove(Control c) {
			Splitter s;
			if (mSplitters.TryGetValue(c, out s)) {
				mSplitters.Remove(c);
				mHost.Controls.Remove(s);
				s.Dispose();
			}
			mHost.Controls.Remove(c);
		}

		/// <summary>Takes pane out of this dock; an emptied group leaves its main dock.</summary>
		internal void RemovePane(Pane pane) {
			if (!mPanes.Remove(pane))
				return;
			Remove(pane);
			pane.PaneDock = null;
			if (mPanes.Count > 0 && mPanes[0].Dock != DockStyle.Fill) {
				Remove(mPanes[0]);
				mPanes[0].Dock = DockStyle.Fill;
				mHost.Controls.Add(mPanes[0]);
				Arrange();
			}
			if (mPanes.Count == 0 && mOwner != null) {
				mOwner.mGroups.Remove(this);
				mOwner.Remove(mHost);
				mHost.Dispose();
			}
		}
	}
}
