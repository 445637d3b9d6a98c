// Stand-in for Mono.Data.SqliteClient: SqliteConnection, SqliteCommand and SqliteDataReader (the Mono assembly Unity
// projects copy into Plugins) over the System.Data interfaces, handing the SQL on to Microsoft.Data.Sqlite.
// As in Mono's version, a reader holds its whole result, so later commands never meet a pending statement, and
// double-quoted strings are taken as string literals where no column has that name, as Mono's SQLite did.
// What DBManager calls works; the other members the interfaces demand throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using MS = Microsoft.Data.Sqlite;

namespace Mono.Data.SqliteClient
{
	public class SqliteConnection : IDbConnection
	{
		readonly string m_connectionString;
		MS.SqliteConnection m_inner;

		// Mono's form "URI=file:/path/x.db[,version=3][,encoding=UTF-8]".
		public SqliteConnection(string connectionString) { m_connectionString = connectionString ?? ""; }

		/// <summary>
		/// Mono's connection lets the string be set and reads it on Open. Here the setter throws,
		/// so only the string given to the constructor is ever used.
		/// </summary>
		public string ConnectionString { get { return m_connectionString; } set { throw new NotSupportedException(); } }

		static string ToDataSource(string connectionString)
		{
			foreach (string part in connectionString.Split(','))
			{
				int eq = part.IndexOf('=');
				if (eq >= 0 && part.Substring(0, eq).Trim().ToLowerInvariant() == "uri")
				{
					string val = part.Substring(eq + 1).Trim();
					return val.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? val.Substring(5) : val;
				}
			}
			throw new InvalidOperationException("Invalid connection string: no URI");
		}

		public int ConnectionTimeout { get { throw new NotSupportedException(); } }
		public string Database { get { throw new NotSupportedException(); } }
		public ConnectionState State { get { return m_inner == null ? ConnectionState.Closed : m_inner.State; } }
		internal MS.SqliteConnection Inner { get { return m_inner; } }

		public void Open()
		{
			if (State == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
			string path = ToDataSource(m_connectionString);
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			MS.SqliteConnectionStringBuilder b = new MS.SqliteConnectionStringBuilder { DataSource = path, Pooling = false };
			m_inner = new MS.SqliteConnection(b.ToString());
			m_inner.Open();
			// Mono's SQLite took "double-quoted" text as a string literal where no column has that name (DBManager's
			// dates are written so); the bundled SQLite has that off by default, so turn it back on.
			int unused;
			SQLitePCL.raw.sqlite3_db_config(m_inner.Handle, SQLITE_DBCONFIG_DQS_DML, 1, out unused);
			SQLitePCL.raw.sqlite3_db_config(m_inner.Handle, SQLITE_DBCONFIG_DQS_DDL, 1, out unused);
		}

		const int SQLITE_DBCONFIG_DQS_DML = 1013;
		const int SQLITE_DBCONFIG_DQS_DDL = 1014;

		public void Close()
		{
			if (m_inner == null) return;
			m_inner.Close();
			m_inner.Dispose();
			m_inner = null;
		}

		public void Dispose() { Close(); }

		public IDbCommand CreateCommand() { return new SqliteCommand(this); }

		public IDbTransaction BeginTransaction() { throw new NotSupportedException(); }
		public IDbTransaction BeginTransaction(IsolationLevel il) { throw new NotSupportedException(); }
		public void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
	}

	public class SqliteCommand : IDbCommand
	{
		readonly MS.SqliteCommand m_inner = new MS.SqliteCommand();
		readonly SqliteConnection m_connection;

		internal SqliteCommand(SqliteConnection dbConn) { m_connection = dbConn; }

		public string CommandText { get { return m_inner.CommandText; } set { m_inner.CommandText = value ?? ""; } }
		public int CommandTimeout { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public CommandType CommandType { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IDbConnection Connection { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public IDataParameterCollection Parameters { get { throw new NotSupportedException(); } }
		public IDbTransaction Transaction { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		public UpdateRowSource UpdatedRowSource { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

		public IDbDataParameter CreateParameter() { throw new NotSupportedException(); }
		public void Prepare() { throw new NotSupportedException(); }
		public void Cancel() { throw new NotSupportedException(); }
		/// <summary>
		/// Mono's SqliteCommand.Dispose releases the command. Here it throws NotSupportedException,
		/// so disposing a command, including through a using block, fails.
		/// </summary>
		public void Dispose() { throw new NotSupportedException(); }

		MS.SqliteCommand Bind()
		{
			if (m_connection.Inner == null) throw new InvalidOperationException("The connection is not open.");
			m_inner.Connection = m_connection.Inner;
			return m_inner;
		}

		/// <summary>
		/// Mono's version runs the statement and returns the affected row count. Here it throws, so
		/// ExecuteReader is the only way to run SQL.
		/// </summary>
		public int ExecuteNonQuery() { throw new NotSupportedException(); }
		public object ExecuteScalar() { throw new NotSupportedException(); }

		public IDataReader ExecuteReader()
		{
			using (MS.SqliteDataReader r = Bind().ExecuteReader()) return new SqliteDataReader(r);
		}
		public IDataReader ExecuteReader(CommandBehavior behavior) { throw new NotSupportedException(); }
	}

	public class SqliteDataReader : IDataReader
	{
		readonly string[] m_names;
		readonly List<object[]> m_rows = new List<object[]>();
		int m_row = -1;

		internal SqliteDataReader(MS.SqliteDataReader r)
		{
			m_names = new string[r.FieldCount];
			for (int i = 0; i < r.FieldCount; i++) m_names[i] = r.GetName(i);
			while (r.Read())
			{
				object[] row = new object[r.FieldCount];
				r.GetValues(row);
				m_rows.Add(row);
			}
		}

		object Cell(int i)
		{
			if (m_row < 0 || m_row >= m_rows.Count) throw new InvalidOperationException("No current row.");
			return m_rows[m_row][i];
		}

		public int FieldCount { get { return m_names.Length; } }
		public string GetName(int i) { return m_names[i]; }

		public bool Read()
		{
			if (m_row + 1 >= m_rows.Count) { m_row = m_rows.Count; return false; }
			m_row++;
			return true;
		}

		public int GetInt32(int i) { return Convert.ToInt32(Cell(i), CultureInfo.InvariantCulture); }
		// DBManager writes its dates as text in the local culture, or 0 for none (a file time, as Mono's reader takes it).
		public DateTime GetDateTime(int i)
		{
			object v = Cell(i);
			return v is long fileTime ? DateTime.FromFileTime(fileTime) : Convert.ToDateTime(v, CultureInfo.CurrentCulture);
		}

		public int Depth { get { throw new NotSupportedException(); } }
		public bool IsClosed { get { throw new NotSupportedException(); } }
		public int RecordsAffected { get { throw new NotSupportedException(); } }
		public object this[int i] { get { throw new NotSupportedException(); } }
		public object this[string name] { get { throw new NotSupportedException(); } }
		public bool NextResult() { throw new NotSupportedException(); }
		/// <summary>
		/// Mono's reader closes on Close and Dispose. Here both throw NotSupportedException, and so
		/// do the indexers and GetString, which Mono's reader supports.
		/// </summary>
		public void Close() { throw new NotSupportedException(); }
		public void Dispose() { throw new NotSupportedException(); }
		public DataTable GetSchemaTable() { throw new NotSupportedException(); }
		public int GetOrdinal(string name) { throw new NotSupportedException(); }
		public string GetDataTypeName(int i) { throw new NotSupportedException(); }
		public Type GetFieldType(int i) { throw new NotSupportedException(); }
		public object GetValue(int i) { throw new NotSupportedException(); }
		public int GetValues(object[] values) { throw new NotSupportedException(); }
		public bool IsDBNull(int i) { throw new NotSupportedException(); }
		public bool GetBoolean(int i) { throw new NotSupportedException(); }
		public byte GetByte(int i) { throw new NotSupportedException(); }
		public char GetChar(int i) { throw new NotSupportedException(); }
		public short GetInt16(int i) { throw new NotSupportedException(); }
		public long GetInt64(int i) { throw new NotSupportedException(); }
		public float GetFloat(int i) { throw new NotSupportedException(); }
		public double GetDouble(int i) { throw new NotSupportedException(); }
		public decimal GetDecimal(int i) { throw new NotSupportedException(); }
		public string GetString(int i) { throw new NotSupportedException(); }
		public Guid GetGuid(int i) { throw new NotSupportedException(); }
		public IDataReader GetData(int i) { throw new NotSupportedException(); }
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
		public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
	}
}
