using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A subject field of concepts. (old termbase)</summary>
	[Table(Name = "Subject")]
	public class Subject {
		/// <summary>
		/// Subject links to concepts, not terms. Storage names this field, and it is created here
		/// so Concepts is never null.
		/// </summary>
		private EntitySet<Concept> mConcepts = new EntitySet<Concept>();

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The name.</summary>
		[Column(Name = "name")]
		public string Name { get; set; }

		/// <summary>The description.</summary>
		[Column(Name = "description")]
		public string Description { get; set; }

		/// <summary>The concepts that refer to this.</summary>
		[Association(Name = "FK_Concept_Subject", Storage = "mConcepts", ThisKey = "Id", OtherKey = "Subject_id")]
		public EntitySet<Concept> Concepts {
			get { return mConcepts; }
			// Assign refills this same set.
			set { mConcepts.Assign(value); }
		}
	}
}
