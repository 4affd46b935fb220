namespace TELTATRO.AppKit {
	/// <summary>
	/// A controller registered with an <see cref="MdiEditor"/>: asked for the commands nobody on the responder chain handled.
	/// </summary>
	public interface IResponderController {
		/// <summary>Updates (cc.InUpdate) or runs the command; true when handled.</summary>
		bool OnCommand(CommandContext cc);
	}
}
