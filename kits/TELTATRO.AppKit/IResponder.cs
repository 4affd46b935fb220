namespace TELTATRO.AppKit {
	/// <summary>
	/// An object on the responder chain: it answers the commands routed by <see cref="CommandRouter"/>.
	/// </summary>
	public interface IResponder {
		/// <summary>Updates (cc.InUpdate) or runs the command; true when this responder handled it.</summary>
		bool OnCommand(CommandContext cc);

		/// <summary>The responder where routing starts when it starts at this one (often this one).</summary>
		IResponder GetFirstResponder();

		/// <summary>The next responder of the chain, or null at its end.</summary>
		IResponder GetNextResponder();
	}
}
