namespace TELTATRO.AppKit {
	/// <summary>
	/// A number control showing a command's value (cc.Sender in the update pass).
	/// </summary>
	public interface INumericUpDown {
		/// <summary>The lowest number.</summary>
		decimal Minimum { get; set; }

		/// <summary>The highest number.</summary>
		decimal Maximum { get; set; }
	}
}
