using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>The termbase file's version record. (old termbase)</summary>
	[Table(Name = "Admin")]
	public class Admin {

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The version.</summary>
		[Column(Name = "version")]
		public int Version { get; set; }
	}
}
