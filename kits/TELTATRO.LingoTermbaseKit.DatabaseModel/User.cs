using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A user that created or edited items. (old termbase)</summary>
	[Table(Name = "User")]
	public class User {
		/// <summary>
		/// These are the creator-side sets: the concepts and terms whose Creator_id equals this Id.
		/// Storage names each field, so a rename breaks its mapping.
		/// </summary>
		private EntitySet<Concept> mConcepts = new EntitySet<Concept>();
		private EntitySet<Term> mTerms = new EntitySet<Term>();
		/// <summary>
		/// The editor-side sets join on Editor_id instead, so one user can be both creator and
		/// editor of the same item.
		/// </summary>
		private EntitySet<Concept> mConcept_Editors = new EntitySet<Concept>();
		private EntitySet<Term> mTerm_Editors = new EntitySet<Term>();

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The name.</summary>
		[Column(Name = "name")]
		public string Name { get; set; }

		/// <summary>The email.</summary>
		[Column(Name = "email")]
		public string Email { get; set; }

		/// <summary>The role.</summary>
		[Column(Name = "role")]
		public string Role { get; set; }

		/// <summary>The concepts that refer to this.</summary>
		[Association(Name = "FK_Concept_Creator", Storage = "mConcepts", ThisKey = "Id", OtherKey = "Creator_id")]
		public EntitySet<Concept> Concepts {
			get { return mConcepts; }
			set { mConcepts.Assign(value); }
		}

		/// <summary>The terms that refer to this.</summary>
		[Association(Name = "FK_Term_Creator", Storage = "mTerms", ThisKey = "Id", OtherKey = "Creator_id")]
		public EntitySet<Term> Terms {
			get { return mTerms; }
			set { mTerms.Assign(value); }
		}

		/// <summary>The concepts last edited by this user.</summary>
		[Association(Name = "FK_Concept_Editor", Storage = "mConcept_Editors", ThisKey = "Id", OtherKey = "Editor_id")]
		public EntitySet<Concept> Concept_Editors {
			// Assign replaces the contents while keeping the tracked set.
			get { return mConcept_Editors; }
			set { mConcept_Editors.Assign(value); }
		}

		/// <summary>The terms last edited by this user.</summary>
		[Association(Name = "FK_Term_Editor", Storage = "mTerm_Editors", ThisKey = "Id", OtherKey = "Editor_id")]
		public EntitySet<Term> Term_Editors {
			get { return mTerm_Editors; }
			set { mTerm_Editors.Assign(value); }
		}
	}
}
