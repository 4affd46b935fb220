using System;
using System.Windows.Input;
using System.Windows.Media;
using TELTATRO.AppKit;

namespace TELTATRO.RibbonKit {
	/// <summary>
	/// What a ribbon or WPF menu control shows and runs: label, tool tip, key tip, image, and an AppKit command.
	/// It is the control's ICommand too: running it routes the command from the main window.
	/// </summary>
	public class ControlData : ICommand {
		Command mCommand;

		/// <summary>Raised when the command may have become enabled or disabled.</summary>
		public event EventHandler CanExecuteChanged;

		#region Display

		/// <summary>The control's label.</summary>
		public string Label { get; set; }

		/// <summary>The title of the control's tool tip.</summary>
		public string ToolTipTitle { get; set; }

		/// <summary>The text of the control's tool tip.</summary>
		public string ToolTipDescription { get; set; }

		/// <summary>The key tip of the control.</summary>
		public string KeyTip { get; set; }

		/// <summary>The control's large image, or null.</summary>
		public ImageSource LargeImageSource { get; set; }

		#endregion
		#region Command

		/// <summary>Takes command, with its label, tool tip, key tip and image.</summary>
		public void LoadCommand(Command command) {
			mCommand = command;
			Label = command.MenuTitle == null ? null : command.MenuTitle.Replace("&", "");
			ToolTipTitle = Label;
			ToolTipDescription = command.ToolTipText;
			KeyTip = command.KeyTip;
			LargeImageSource = command.LargeImage;
		}

		/// <summary>Whether the command can run: its state from the last update pass.</summary>
		public bool CanExecute(object parameter) {
			return mCommand != null && mCommand.Enabled;
		}

		/// <summary>Routes the command, with parameter as its argument, from the main window's first responder.</summary>
		public void Execute(object parameter) {
			CommandRouter.TryInvoke(Application.Shared.PrimaryEditor, this, mCommand, parameter);
		}

		/// <summary>Runs the update pass of the command from the main window, then tells the control to ask <see cref="CanExecute"/> again.</summary>
		internal void UpdateUI() {
			MdiEditor main = Application.Shared == null ? null : Application.Shared.PrimaryEditor;
			if (mCommand == null || main == null)
				return;
			CommandContext cc = new CommandContext(mCommand, this, true, mCommand.DefaultArgument);
			mCommand.Enabled = CommandRouter.Route(main, cc) && cc.Enabled;
			if (CanExecuteChanged != null)
				CanExecuteChanged(this, EventArgs.Empty);
		}

		#endregion
	}
}
