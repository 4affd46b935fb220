using System.Data.EntityClient;
using System.Data.Objects;

namespace TELTATRO.LinqKit {
	/// <summary>The Entity Framework context that the stores of the kits derive from.</summary>
	public class SharedObjectContext : ObjectContext {
		/// <summary>Opens the model named by an entity connection string.</summary>
		public SharedObjectContext(string connectionString, string defaultContainerName)
			: base(connectionString, defaultContainerName) {
		}

		/// <summary>Uses an open entity connection.</summary>
		public SharedObjectContext(EntityConnection connection, string defaultContainerName)
			: base(connection, defaultContainerName) {
		}
	}
}
