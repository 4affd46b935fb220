using System;
using System.Data.Common;
using System.Text;
using Npgsql;
using TELTATRO.CoreKit;

namespace TELTATRO.SqlKit {
	/// <summary>
	/// The database server of the server translation memories: PostgreSQL through Npgsql, reached with the connection string
	/// of the setting <see cref="ServerConnectionKey"/> (Host=127.0.0.1 when unset), whose host, database and login a caller may replace.
	/// </summary>
	public static class SqlHelpers {
		/// <summary>The setting (in Registry.Shared) holding the server's connection string.</summary>
		public const string ServerConnectionKey = "TM/ServerConnection";

		/// <summary>The server's connection string from the settings.</summary>
		public static string ServerConnectionString {
			get { return Registry.Shared.GetString(ServerConnectionKey, "Host=127.0.0.1"); }
		}

		/// <summary>Whether the configured server answers (a refused or missing login still means it is there).</summary>
		public static bool IsSqlServerAvailable() {
			try {
				using (DbConnection c = CreateConnection(null, null, null, null))
					c.Open();
				return true;
			} catch (NpgsqlException e) {
				return e.InnerException == null;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Whether the configured server answers; the program knows one kind of server.</summary>
		public static bool IsSqlServerExpressAvailable() {
			return IsSqlServerAvailable();
		}

		/// <summary>The host (and port) of the configured server.</summary>
		public static string DetermineLocalServerName() {
			var b = new NpgsqlConnectionStringBuilder(ServerConnectionString);
			return b.Port == NpgsqlConnection.DefaultPort ? b.Host : b.Host + ":" + b.Port;
		}

		/// <summary>
		/// A closed connection to database (null: the server's maintenance database) on server ("host" or "host:port"; null: the configured one),
		/// logging in as username (null: the configured login).
		/// </summary>
		public static DbConnection CreateConnection(string server, string database, string username, string password) {
			var b = new NpgsqlConnectionStringBuilder(ServerConnectionString);
			if (!string.IsNullOrEmpty(server)) {
				int colon = server.LastIndexOf(':');
				int port;
				if (colon > 0 && int.TryParse(server.Substring(colon + 1), out port)) {
					b.Host = server.Substring(0, colon);
					b.Port = port;
				} else {
					b.Host = server;
				}
			}
			b.Database = string.IsNullOrEmpty(database) ? "postgres" : database;
			if (!string.IsNullOrEmpty(username)) {
				b.Username = username;
				b.Password = password;
			}
			return new NpgsqlConnection(b.ConnectionString);
		}

		/// <summary>Creates database on server (see <see cref="CreateConnection"/>) unless it is there.</summary>
		public static void CreateDatabase(string server, string database, string username, string password) {
			using (DbConnection c = CreateConnection(server, null, username, password)) {
				c.Open();
				using (var cmd = new NpgsqlCommand("SELECT COUNT(*) FROM pg_database WHERE datname = @name", (NpgsqlConnection)c)) {
					cmd.Parameters.AddWithValue("name", database);
					if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
						return;
					cmd.CommandText = "CREATE DATABASE " + QuoteName(database);
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>Removes database from server (see <see cref="CreateConnection"/>) if it is there.</summary>
		public static void DropDatabase(string server, string database, string username, string password) {
			NpgsqlConnection.ClearAllPools();
			using (DbConnection c = CreateConnection(server, null, username, password)) {
				c.Open();
				using (var cmd = new NpgsqlCommand("DROP DATABASE IF EXISTS " + QuoteName(database), (NpgsqlConnection)c))
					cmd.ExecuteNonQuery();
			}
		}

		static string QuoteName(string name) {
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// The SQL LIKE pattern of a Visual Basic Like pattern: * and ? become % and _, [c] is c itself;
		/// %, _ and escape are escaped with escape.
		/// </summary>
		public static string TranslateVBLikePattern(string pattern, char escape) {
			var sb = new StringBuilder();
			for (int i = 0; i < pattern.Length; i++) {
				char c = pattern[i];
				if (c == '[' && i + 2 < pattern.Length && pattern[i + 2] == ']') {
					c = pattern[i + 1];
					i += 2;
				} else if (c == '*' || c == '?') {
					sb.Append(c == '*' ? '%' : '_');
					continue;
				}
				if (c == '%' || c == '_' || c == escape)
					sb.Append(escape);
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
