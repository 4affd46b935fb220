using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A language of the termbase. (old termbase)</summary>
	[Table(Name = "Language")]
	public class Language {
		/// <summary>
		/// Both sets exist from construction, so neither property returns null. Each Storage string
		/// must match its field name, and each OtherKey must match the key member on Definition or
		/// Term.
		/// </summary>
		private EntitySet<Definition> mDefinitions = new EntitySet<Definition>();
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

		/// <summary>The definitions that refer to this.</summary>
		[Association(Name = "FK_Definition_Language", Storage = "mDefinitions", ThisKey = "Id", OtherKey = "Language_id")]
		public EntitySet<Definition> Definitions {
			get { return mDefinitions; }
			// Assign keeps the tracked set instance and swaps only its contents.
			set { mDefinitions.Assign(value); }
		}

		/// <summary>The terms that refer to this.</summary>
		[Association(Name = "FK_Term_Language", Storage = "mTerms", ThisKey = "Id", OtherKey = "language_id")]
		public EntitySet<Term> Terms {
			get { return mTerms; }
			set { mTerms.Assign(value); }
		}
	}
}
