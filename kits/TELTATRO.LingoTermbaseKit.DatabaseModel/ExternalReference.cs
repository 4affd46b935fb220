using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A link to something outside the termbase (a web page or an image). (old termbase)</summary>
	[Table(Name = "ExternalReference")]
	public class ExternalReference {
		private EntitySet<Term> mTerms = new EntitySet<Term>();
		private EntitySet<Concept> mConceptsWithImages = new EntitySet<Concept>();
		private EntitySet<Concept> mConceptsWithXrefs = new EntitySet<Concept>();

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The type.</summary>
		[Column(Name = "type")]
		public string TermType { get; set; }

		/// <summary>The target.</summary>
		[Column(Name = "target")]
		public string Target { get; set; }

		/// <summary>The display text.</summary>
		[Column(Name = "display_text")]
		public string DisplayText { get; set; }

		/// <summary>The terms that refer to this.</summary>
		[Association(Name = "FK_Term_ExternalReference", Storage = "mTerms", ThisKey = "Id", OtherKey = "Xref_id")]
		public EntitySet<Term> Terms {
			get { return mTerms; }
			set { mTerms.Assign(value); }
		}

		/// <summary>The conceptswithimages that refer to this.</summary>
		[Association(Name = "FK_Concept_Image", Storage = "mConceptsWithImages", ThisKey = "Id", OtherKey = "Image_id")]
		public EntitySet<Concept> ConceptsWithImages {
			get { return mConceptsWithImages; }
			set { mConceptsWithImages.Assign(value); }
		}

		/// <summary>The conceptswithxrefs that refer to this.</summary>
		[Association(Name = "FK_Concept_Xref", Storage = "mConceptsWithXrefs", ThisKey = "Id", OtherKey = "Xref_id")]
		public EntitySet<Concept> ConceptsWithXrefs {
			get { return mConceptsWithXrefs; }
			set { mConceptsWithXrefs.Assign(value); }
		}
	}
}
