// Stand-in for SQL Server Compact's SqlCeDataReader: the rows of an SQLite reader.
using System.Collections;
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe {
	/// <summary>The rows a <see cref="SqlCeCommand"/> reads.</summary>
	public class SqlCeDataReader : DbDataReader {
		readonly DbDataReader mReader;

		internal SqlCeDataReader(DbDataReader reader) {
			mReader = reader;
		}

		/// <inheritdoc/>
		public override object this[int ordinal] { get { return mReader[ordinal]; } }

		/// <inheritdoc/>
		public override object this[string name] { get { return mReader[name]; } }

		/// <inheritdoc/>
		public override int Depth { get { return mReader.Depth; } }

		/// <inheritdoc/>
		public override int FieldCount { get { return mReader.FieldCount; } }

		/// <inheritdoc/>
		public override bool HasRows { get { return mReader.HasRows; } }

		/// <inheritdoc/>
		public override bool IsClosed { get { return mReader.IsClosed; } }

		/// <inheritdoc/>
		public override int RecordsAffected { get { return mReader.RecordsAffected; } }

		/// <inheritdoc/>
		public override bool GetBoolean(int ordinal) { return mReader.GetBoolean(ordinal); }

		/// <inheritdoc/>
		public override byte GetByte(int ordinal) { return mReader.GetByte(ordinal); }

		/// <inheritdoc/>
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return mReader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }

		/// <inheritdoc/>
		public override char GetChar(int ordinal) { return mReader.GetChar(ordinal); }

		/// <inheritdoc/>
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return mReader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }

		/// <inheritdoc/>
		public override string GetDataTypeName(int ordinal) { return mReader.GetDataTypeName(ordinal); }

		/// <inheritdoc/>
		public override DateTime GetDateTime(int ordinal) { return mReader.GetDateTime(ordinal); }

		/// <inheritdoc/>
		public override decimal GetDecimal(int ordinal) { return mReader.GetDecimal(ordinal); }

		/// <inheritdoc/>
		public override double GetDouble(int ordinal) { return mReader.GetDouble(ordinal); }

		/// <inheritdoc/>
		public override IEnumerator GetEnumerator() { return mReader.GetEnumerator(); }

		/// <inheritdoc/>
		public override Type GetFieldType(int ordinal) { return mReader.GetFieldType(ordinal); }

		/// <inheritdoc/>
		public override float GetFloat(int ordinal) { return mReader.GetFloat(ordinal); }

		/// <inheritdoc/>
		public override Guid GetGuid(int ordinal) { return mReader.GetGuid(ordinal); }

		/// <inheritdoc/>
		public override short GetInt16(int ordinal) { return mReader.GetInt16(ordinal); }

		/// <inheritdoc/>
		public override int GetInt32(int ordinal) { return mReader.GetInt32(ordinal); }

		/// <inheritdoc/>
		public override long GetInt64(int ordinal) { return mReader.GetInt64(ordinal); }

		/// <inheritdoc/>
		public override string GetName(int ordinal) { return mReader.GetName(ordinal); }

		/// <inheritdoc/>
		public override int GetOrdinal(string name) { return mReader.GetOrdinal(name); }

		/// <inheritdoc/>
		public override string GetString(int ordinal) { return mReader.GetString(ordinal); }

		/// <inheritdoc/>
		public override object GetValue(int ordinal) { return mReader.GetValue(ordinal); }

		/// <inheritdoc/>
		public override int GetValues(object[] values) { return mReader.GetValues(values); }

		/// <inheritdoc/>
		public override bool IsDBNull(int ordinal) { return mReader.IsDBNull(ordinal); }

		/// <inheritdoc/>
		public override bool NextResult() { return mReader.NextResult(); }

		/// <inheritdoc/>
		public override bool Read() { return mReader.Read(); }

		/// <inheritdoc/>
		public override void Close() { mReader.Close(); }
	}
}
