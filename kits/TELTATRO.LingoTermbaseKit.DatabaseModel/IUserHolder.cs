using System;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>An item of an old termbase that records who created and last edited it, and when.</summary>
	public interface IUserHolder {
		/// <summary>Who created the item.</summary>
		User Creator { get; set; }

		/// <summary>When the item was created.</summary>
		DateTime? CreationDate { get; set; }

		/// <summary>Who last edited the item.</summary>
		User Editor { get; set; }

		/// <summary>When the item was last edited.</summary>
		DateTime? EditDate { get; set; }
	}
}
