using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A customer that terms are made for. (old termbase)</summary>
	[Table(Name = "Customer")]
	public class Customer {
		private EntitySet<Project> mProjects = new EntitySet<Project>();
		private EntitySet<Term> mTerms = new EntitySet<Term>();

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The name.</summary>
		[Column(Name = "name")]
		public string Name { get; set; }

		/// <summary>The projects that refer to this.</summary>
		[Association(Name = "FK_Project_Customer", Storage = "mProjects", ThisKey = "Id", OtherKey = "Customer_id")]
		public EntitySet<Project> Projects {
			get { return mProjects; }
			set { mProjects.Assign(value); }
		}

		/// <summary>The terms that refer to this.</summary>
		[Association(Name = "FK_Term_Customer", Storage = "mTerms", ThisKey = "Id", OtherKey = "Customer_id")]
		public EntitySet<Term> Terms {
			get { return mTerms; }
			set { mTerms.Assign(value); }
		}
	}
}
