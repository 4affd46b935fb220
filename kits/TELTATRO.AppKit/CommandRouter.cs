using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Routes commands along the responder chain: from the first responder (a pane view, an editor, the main window)
	/// to the main window, then to the main window's responder controllers.
	/// </summary>
	public class CommandRouter {
		static readonly ConditionalWeakTable<Control, object> smHooked = new ConditionalWeakTable<Control, object>();
		static int smUpdating;

		CommandRouter(IResponder firstResponder) {
			FirstResponder = firstResponder;
		}

		/// <summary>The responder the routing started at.</summary>
		public IResponder FirstResponder { get; private set; }

		#region Routing

		/// <summary>Runs command from firstResponder (a responder, or a control inside one); true when it was handled and not aborted.</summary>
		public static bool TryInvoke(object firstResponder, object sender, Command command) {
			return TryInvoke(firstResponder, sender, command, null);
		}

		/// <summary>Runs command with argument from firstResponder; true when it was handled and not aborted.</summary>
		public static bool TryInvoke(object firstResponder, object sender, Command command, object argument) {
			if (command == null)
				return false;
			CommandContext cc = new CommandContext(command, sender, false, argument ?? command.DefaultArgument);
			Cursor cursor = Cursor.Current;
			if (command.AutoWaitCursor)
				Cursor.Current = Cursors.WaitCursor;
			try {
				return Route(firstResponder, cc) && !cc.Aborted && !cc.Failed;
			}
			finally {
				if (command.AutoWaitCursor)
					Cursor.Current = cursor;
			}
		}

		/// <summary>Sends cc along the chain starting at start; true when a responder handled it.</summary>
		internal static bool Route(object start, CommandContext cc) {
			IResponder r = start as IResponder ?? FindResponder(start as Control);
			for (int i = 0; r != null && i < 16; i++) {
				IResponder first = r.GetFirstResponder();
				if (first == null || first == r)
					break;
				r = first;
			}
			CommandRouter router = new CommandRouter(r);
			CommandRouter previous = cc.Command.Router;
			cc.Router = router;
			cc.Command.Router = router;
			try {
				List<MdiEditor> mains = new List<MdiEditor>();
				HashSet<IResponder> seen = new HashSet<IResponder>();
				for (; r != null && seen.Add(r); r = r.GetNextResponder()) {
					if (r is MdiEditor)
						mains.Add((MdiEditor)r);
					if (r.OnCommand(cc))
						return true;
				}
				foreach (MdiEditor main in mains)
					foreach (IResponderController controller in new List<IResponderController>(main.ResponderControllers))
						if (controller.OnCommand(cc))
							return true;
				return false;
			}
			finally {
				cc.Command.Router = previous;
			}
		}

		#endregion
		#region Finding responders

		/// <summary>The responder of the focused control of the active window, or null.</summary>
		public static IResponder FindResponder() {
			Control c = Form.ActiveForm;
			Form form = c as Form;
			if (form != null && form.ActiveMdiChild != null)
				c = form.ActiveMdiChild;
			ContainerControl container;
			while ((container = c as ContainerControl) != null && container.ActiveControl != null)
				c = container.ActiveControl;
			return FindResponder(c);
		}

		/// <summary>control, or the nearest control holding it, that is a responder; null if none.</summary>
		public static IResponder FindResponder(Control control) {
			for (Control c = control; c != null; c = c.Parent)
				if (c is IResponder)
					return (IResponder)c;
			return null;
		}

		/// <summary>The editor control is, or the nearest editor holding it; null if none.</summary>
		public static Editor FindEditor(object control) {
			for (Control c = control as Control; c != null; c = c.Parent ?? (c is Form ? ((Form)c).Owner : null))
				if (c is Editor)
					return (Editor)c;
			return null;
		}

		#endregion
		#region UI updates

		/// <summary>Updates the state of the command items of a tool strip, or of every tool strip in control's window.</summary>
		public static void UpdateUI(Control control) {
			if (control == null || smUpdating > 0)
				return;
			smUpdating++;
			try {
				ToolStrip strip = control as ToolStrip;
				if (strip != null) {
					Command.UpdateItems(strip.Items);
					return;
				}
				Control top = control;
				while (top.Parent != null)
					top = top.Parent;
				Form form = top as Form;
				if (form != null && form.MdiParent != null)
					top = form.MdiParent;
				UpdateStrips(top);
			}
			finally {
				smUpdating--;
			}
		}

		static void UpdateStrips(Control control) {
			ToolStrip strip = control as ToolStrip;
			if (strip != null) {
				Command.UpdateItems(strip.Items);
				return;
			}
			foreach (Control child in control.Controls)
				UpdateStrips(child);
		}

		/// <summary>Updates the UI of control's window whenever focus, keys or clicks change something inside control.</summary>
		public static void HookupControls(Control control) {
			object hooked;
			if (smHooked.TryGetValue(control, out hooked))
				return;
			smHooked.Add(control, null);
			control.Enter += OnHookedEvent;
			control.KeyUp += OnHookedEvent;
			control.MouseUp += OnHookedEvent;
			control.ControlAdded += (sender, e) => HookupControls(e.Control);
			foreach (Control child in control.Controls)
				HookupControls(child);
		}

		static void OnHookedEvent(object sender, System.EventArgs e) {
			UpdateUI(sender as Control);
		}

		#endregion
	}
}
