using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A part of speech. (old termbase)</summary>
	[Table(Name = "PartOfSpeech")]
	public class PartOfSpeech {
		/// <summary>
		/// LINQ to SQL writes this field directly through Storage. Creating it here means Terms
		/// never returns null.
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
		[Association(Name = "FK_Term_PartOfSpeech", Storage = "mTerms", ThisKey = "Id", OtherKey = "Part_of_speech_id")]
		public EntitySet<Term> Terms {
			get { return mTerms; }
			// Assign replaces the contents, not the set itself.
			set { mTerms.Assign(value); }
		}
	}
}
