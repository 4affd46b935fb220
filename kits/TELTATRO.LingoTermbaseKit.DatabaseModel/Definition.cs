using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A definition of a concept, in a language or for all. (old termbase)</summary>
	[Table(Name = "Definition")]
	public class Definition {
		private EntityRef<Concept> mConcept;
		private EntityRef<Language> mLanguage;

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The content.</summary>
		[Column(Name = "content")]
		public string Content { get; set; }

		/// <summary>The source.</summary>
		[Column(Name = "source")]
		public string Source { get; set; }

		/// <summary>The key of <see cref="Concept"/>.</summary>
		[Column(Name = "concept_id")]
		public int? Concept_id { get; set; }

		/// <summary>The concept.</summary>
		[Association(Name = "FK_Definition_Concept", Storage = "mConcept", ThisKey = "Concept_id", OtherKey = "Id", IsForeignKey = true)]
		public Concept Concept {
			get { return mConcept.Entity; }
			set {
				mConcept.Entity = value;
				Concept_id = value == null ? (int?)null : value.Id;
			}
		}

		/// <summary>The key of <see cref="Language"/>.</summary>
		[Column(Name = "language_id")]
		public int? Language_id { get; set; }

		/// <summary>The language.</summary>
		[Association(Name = "FK_Definition_Language", Storage = "mLanguage", ThisKey = "Language_id", OtherKey = "Id", IsForeignKey = true)]
		public Language Language {
			get { return mLanguage.Entity; }
			set {
				mLanguage.Entity = value;
				Language_id = value == null ? (int?)null : value.Id;
			}
		}
	}
}
