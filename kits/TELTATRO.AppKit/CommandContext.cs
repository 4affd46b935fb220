using System.Collections;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// One routing of a command: what is asked (update or run), with what argument, and what the responders answered.
	/// </summary>
	public class CommandContext {
		/// <summary>A context for command sent by sender; inUpdate asks only for the command's state.</summary>
		internal CommandContext(Command command, object sender, bool inUpdate, object argument) {
			Command = command;
			Sender = sender;
			SenderItem = sender as ToolStripItem;
			InUpdate = inUpdate;
			Argument = argument;
			Enabled = true;
		}

		/// <summary>The command routed.</summary>
		public Command Command { get; private set; }

		/// <summary>The router of this dispatch.</summary>
		public CommandRouter Router { get; internal set; }

		/// <summary>The responder the routing started at.</summary>
		public IResponder FirstResponder { get { return Router == null ? null : Router.FirstResponder; } }

		/// <summary>Who sent the command: the tool strip item clicked, or the object that invoked it.</summary>
		public object Sender { get; private set; }

		/// <summary>The tool strip item the command came from, or null.</summary>
		public ToolStripItem SenderItem { get; private set; }

		/// <summary>True when only the state (Enabled, Checked, Value, ...) is asked.</summary>
		public bool InUpdate { get; private set; }

		/// <summary>The argument: the one invoked with, the value chosen in a control, or the command's default.</summary>
		public object Argument { get; set; }

		/// <summary>The name of the operation the command runs.</summary>
		public string OperationName { get { return Command.OperationName; } }

		/// <summary>Whether the command can run now.</summary>
		public bool Enabled { get; set; }

		/// <summary>Whether the command shows checked.</summary>
		public bool Checked { get; set; }

		/// <summary>Set when the command was cancelled.</summary>
		public bool Aborted { get; set; }

		/// <summary>Set when the command failed.</summary>
		public bool Failed { get; set; }

		/// <summary>The value a combo box or number control shows.</summary>
		public object Value { get; set; }

		/// <summary>The items of a combo box, or of a menu item standing for a list of items.</summary>
		public IEnumerable Items { get; set; }

		/// <summary>True when the control needs its list of items.</summary>
		public bool LoadNewItems { get; internal set; }

		/// <summary>The text to show instead of the command's title.</summary>
		public string Caption { get; set; }

		/// <summary>The tool tip to show instead of the command's.</summary>
		public string ToolTipText { get; set; }
	}
}
