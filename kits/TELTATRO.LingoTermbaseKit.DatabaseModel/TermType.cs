using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A term type (full form, abbreviation, ...). (old termbase)</summary>
	[Table(Name = "Type")]
	public class TermType {
		/// <summary>
		/// The table is named Type, not TermType. Storage names this field, which exists from
		/// construction, so Terms is never null.
		/// </summary>
		private EntitySet<Term> mTerms = new EntitySet<Term>();

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The code.</summary>
		[Column(Name = "code")]
		public string Code { get; set; }

		/// <summary>The name.</summary>
		[Column(Name = "name")]
		public string Name { get; set; }

		/// <summary>The terms that refer to this.</summary>
		[Association(Name = "FK_Term_Type", Storage = "mTerms", ThisKey = "Id", OtherKey = "TermType_id")]
		public EntitySet<Term> Terms {
			get { return mTerms; }
			// Assign refills the existing set.
			set { mTerms.Assign(value); }
		}
	}
}
