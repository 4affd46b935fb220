using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LingoTermbaseKit.DatabaseModel {
	/// <summary>A project that terms are made for. (old termbase)</summary>
	[Table(Name = "Project")]
	public class Project {
		/// <summary>
		/// The Storage strings name these fields, so renaming either one breaks the mapping.
		/// </summary>
		private EntitySet<Term> mTerms = new EntitySet<Term>();
		private EntityRef<Customer> mCustomer;

		/// <summary>The key.</summary>
		[Column(Name = "id", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
		public int Id { get; set; }

		/// <summary>The name.</summary>
		[Column(Name = "name")]
		public string Name { get; set; }

		/// <summary>The key of <see cref="Customer"/>.</summary>
		[Column(Name = "customer_id")]
		public int? Customer_id { get; set; }

		/// <summary>The customer.</summary>
		[Association(Name = "FK_Project_Customer", Storage = "mCustomer", ThisKey = "Customer_id", OtherKey = "Id", IsForeignKey = true)]
		public Customer Customer {
			get { return mCustomer.Entity; }
			set {
				// The key is copied from the entity so both stay in step. Assigning a customer
				// with Id 7 sets Customer_id to 7, and null clears it.
				mCustomer.Entity = value;
				Customer_id = value == null ? (int?)null : value.Id;
			}
		}

		/// <summary>The terms that refer to this.</summary>
		[Association(Name = "FK_Term_Project", Storage = "mTerms", ThisKey = "Id", OtherKey = "Project_id")]
		public EntitySet<Term> Terms {
			get { return mTerms; }
			set { mTerms.Assign(value); }
		}
	}
}
