using System;

namespace TELTATRO.LingoTermbaseKit {
	/// <summary>Tells that something in a <see cref="TermbaseItem"/>'s concept changed.</summary>
	public delegate void TermbaseItemChangeHandler(object sender, EventArgs e);
}
