using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LinqKit {
	/// <summary>The LINQ to SQL context that the older stores of the kits derive from.</summary>
	public class SharedDataContext : DataContext {
		/// <summary>Opens the database named by a connection string.</summary>
		public SharedDataContext(string connection, MappingSource mappingSource)
			: base(connection, mappingSource) {
		}

		/// <summary>Uses a connection.</summary>
		public SharedDataContext(IDbConnection connection, MappingSource mappingSource)
			: base(connection, mappingSource) {
		}
	}
}
