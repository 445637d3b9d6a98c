// Stand-in for Mono.Data.SqliteClient: SqliteConnection, SqliteCommand and SqliteDataReader (the Mono assembly Unity
// projects copy into Plugins) over the System.Data interfaces, handing the SQL on to Microsoft.Data.Sqlite.
// As in Mono's version, a reader holds its whole result (so later commands never meet a pending statement) and
// converts values by the column's declared type: int/integer -> int, date/datetime -> DateTime, other integers -> long;
// double-quoted strings are taken as string literals where no column has that name, as Mono's SQLite did.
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
		string m_connectionString = "";
		MS.SqliteConnection m_inner;
		internal MS.SqliteTransaction m_transaction;

		public SqliteConnection() { }
		public SqliteConnection(string connectionString) { ConnectionString = connectionString; }

		// Mono's form "URI=file:/path/x.db[,version=3][,encoding=UTF-8]"; "Data Source=..." is taken as well.
		public string ConnectionString
		{
			get { return m_connectionString; }
			set
			{
				if (m_inner != null && m_inner.State == ConnectionState.Open) throw new InvalidOperationException("The connection is open.");
				m_connectionString = value ?? "";
			}
		}

		internal static string ToDataSource(string connectionString)
		{
			foreach (string part in connectionString.Split(','))
			{
				int eq = part.IndexOf('=');
				if (eq < 0) continue;
				string key = part.Substring(0, eq).Trim().ToLowerInvariant();
				string val = part.Substring(eq + 1).Trim();
				if (key == "uri")
				{
					if (val.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) val = val.Substring(7);
					else if (val.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) val = val.Substring(5);
					return val;
				}
				if (key == "data source" || key == "datasource") return val;
			}
			throw new InvalidOperationException("Invalid connection string: no URI");
		}

		public int ConnectionTimeout { get { return 0; } }
		public string Database { get { return "main"; } }
		public ConnectionState State { get { return m_inner == null ? ConnectionState.Closed : m_inner.State; } }
		internal MS.SqliteConnection Inner { get { return m_inner; } }

		public void Open()
		{
			if (State == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
			string path = ToDataSource(m_connectionString);
			if (path != ":memory:")
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(path));
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			}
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
			m_transaction = null;
			m_inner.Close();
			m_inner.Dispose();
			m_inner = null;
		}

		public void Dispose() { Close(); }

		public IDbCommand CreateCommand() { return new SqliteCommand(null, this); }

		public IDbTransaction BeginTransaction() { return BeginTransaction(IsolationLevel.Unspecified); }
		public IDbTransaction BeginTransaction(IsolationLevel il)
		{
			if (m_inner == null) throw new InvalidOperationException("The connection is not open.");
			m_transaction = il == IsolationLevel.Unspecified ? m_inner.BeginTransaction() : m_inner.BeginTransaction(il);
			return m_transaction;
		}

		public void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
	}

	public class SqliteCommand : IDbCommand
	{
		readonly MS.SqliteCommand m_inner = new MS.SqliteCommand();
		SqliteConnection m_connection;

		public SqliteCommand() { }
		public SqliteCommand(string sqlText) { CommandText = sqlText; }
		public SqliteCommand(string sqlText, SqliteConnection dbConn) { CommandText = sqlText; m_connection = dbConn; }

		public string CommandText { get { return m_inner.CommandText; } set { m_inner.CommandText = value ?? ""; } }
		public int CommandTimeout { get; set; }
		public CommandType CommandType { get; set; } = CommandType.Text;
		public IDbConnection Connection { get { return m_connection; } set { m_connection = (SqliteConnection)value; } }
		public IDataParameterCollection Parameters { get { return m_inner.Parameters; } }
		public IDbTransaction Transaction { get; set; }
		public UpdateRowSource UpdatedRowSource { get; set; }

		public IDbDataParameter CreateParameter() { return m_inner.CreateParameter(); }
		public void Prepare() { }
		public void Cancel() { }
		public void Dispose() { m_inner.Dispose(); }

		MS.SqliteCommand Bind()
		{
			if (m_connection == null || m_connection.Inner == null) throw new InvalidOperationException("The connection is not open.");
			m_inner.Connection = m_connection.Inner;
			MS.SqliteTransaction t = m_connection.m_transaction;
			m_inner.Transaction = (t != null && t.Connection != null) ? t : null;
			return m_inner;
		}

		public int ExecuteNonQuery()
		{
			using (IDataReader r = ExecuteReader()) return r.RecordsAffected;
		}

		public object ExecuteScalar()
		{
			using (IDataReader r = ExecuteReader())
				return r.Read() && r.FieldCount > 0 ? r.GetValue(0) : null;
		}

		public IDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			List<SqliteDataReader.Result> results = new List<SqliteDataReader.Result>();
			int affected;
			using (MS.SqliteDataReader r = Bind().ExecuteReader())
			{
				do results.Add(SqliteDataReader.Buffer(r)); while (r.NextResult());
				affected = r.RecordsAffected;
			}
			return new SqliteDataReader(results, affected);
		}
	}

	public class SqliteDataReader : IDataReader
	{
		internal class Result
		{
			public string[] names;
			public string[] declTypes;
			public List<object[]> rows = new List<object[]>();
		}

		readonly List<Result> m_results;
		int m_result;
		int m_row = -1;
		bool m_closed;

		internal SqliteDataReader(List<Result> results, int recordsAffected)
		{
			m_results = results;
			RecordsAffected = recordsAffected;
		}

		internal static Result Buffer(MS.SqliteDataReader r)
		{
			Result res = new Result { names = new string[r.FieldCount], declTypes = new string[r.FieldCount] };
			for (int i = 0; i < r.FieldCount; i++) res.names[i] = r.GetName(i);
			bool typesRead = false;
			while (r.Read())
			{
				if (!typesRead)
				{
					for (int i = 0; i < r.FieldCount; i++) res.declTypes[i] = (r.GetDataTypeName(i) ?? "").ToLowerInvariant();
					typesRead = true;
				}
				object[] row = new object[r.FieldCount];
				for (int i = 0; i < row.Length; i++) row[i] = Convert(r.GetValue(i), res.declTypes[i]);
				res.rows.Add(row);
			}
			return res;
		}

		static object Convert(object v, string declType)
		{
			bool isInt = declType == "int" || declType == "integer";
			bool isDate = declType == "date" || declType == "datetime";
			if (v is long l)
			{
				if (isDate) { try { return DateTime.FromFileTime(l); } catch (ArgumentOutOfRangeException) { return l; } }
				if (isInt && l >= int.MinValue && l <= int.MaxValue) return (int)l;
				return l;
			}
			if (v is string s && isDate)
			{
				DateTime dt;
				if (DateTime.TryParse(s, out dt)) return dt;
			}
			return v;
		}

		Result Cur { get { return m_results[m_result]; } }
		object Cell(int i)
		{
			if (m_closed) throw new InvalidOperationException("The reader is closed.");
			if (m_row < 0 || m_row >= Cur.rows.Count) throw new InvalidOperationException("No current row.");
			return Cur.rows[m_row][i];
		}

		public int Depth { get { return 0; } }
		public bool IsClosed { get { return m_closed; } }
		public int RecordsAffected { get; }
		public int FieldCount { get { return Cur.names.Length; } }
		public object this[int i] { get { return GetValue(i); } }
		public object this[string name] { get { return GetValue(GetOrdinal(name)); } }

		public bool Read()
		{
			if (m_closed || m_row + 1 >= Cur.rows.Count) { m_row = Cur.rows.Count; return false; }
			m_row++;
			return true;
		}

		public bool NextResult()
		{
			if (m_result + 1 >= m_results.Count) return false;
			m_result++;
			m_row = -1;
			return true;
		}

		public void Close() { m_closed = true; }
		public void Dispose() { Close(); }
		public DataTable GetSchemaTable() { throw new NotSupportedException(); }

		public string GetName(int i) { return Cur.names[i]; }
		public int GetOrdinal(string name)
		{
			for (int i = 0; i < Cur.names.Length; i++) if (string.Equals(Cur.names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
			throw new IndexOutOfRangeException(name);
		}
		public string GetDataTypeName(int i) { return Cur.declTypes[i]; }
		public Type GetFieldType(int i)
		{
			if (m_row >= 0 && m_row < Cur.rows.Count && Cur.rows[m_row][i] != null && !(Cur.rows[m_row][i] is DBNull)) return Cur.rows[m_row][i].GetType();
			foreach (object[] row in Cur.rows) if (row[i] != null && !(row[i] is DBNull)) return row[i].GetType();
			return typeof(string);
		}

		public object GetValue(int i) { return Cell(i); }
		public int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++) values[i] = Cell(i);
			return n;
		}
		public bool IsDBNull(int i) { object v = Cell(i); return v == null || v is DBNull; }

		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		public bool GetBoolean(int i) { return System.Convert.ToBoolean(Cell(i), Inv); }
		public byte GetByte(int i) { return System.Convert.ToByte(Cell(i), Inv); }
		public char GetChar(int i) { return System.Convert.ToChar(Cell(i), Inv); }
		public short GetInt16(int i) { return System.Convert.ToInt16(Cell(i), Inv); }
		public int GetInt32(int i) { return System.Convert.ToInt32(Cell(i), Inv); }
		public long GetInt64(int i) { return System.Convert.ToInt64(Cell(i), Inv); }
		public float GetFloat(int i) { return System.Convert.ToSingle(Cell(i), Inv); }
		public double GetDouble(int i) { return System.Convert.ToDouble(Cell(i), Inv); }
		public decimal GetDecimal(int i) { return System.Convert.ToDecimal(Cell(i), Inv); }
		public string GetString(int i) { object v = Cell(i); return v is DBNull ? null : System.Convert.ToString(v, Inv); }
		public Guid GetGuid(int i) { object v = Cell(i); return v is Guid g ? g : new Guid(v.ToString()); }
		public DateTime GetDateTime(int i) { object v = Cell(i); return v is DateTime d ? d : System.Convert.ToDateTime(v); }
		public IDataReader GetData(int i) { throw new NotSupportedException(); }

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
		{
			byte[] data = (byte[])Cell(i);
			if (buffer == null) return data.Length;
			long n = Math.Max(0, Math.Min(length, data.Length - fieldOffset));
			Array.Copy(data, fieldOffset, buffer, bufferOffset, n);
			return n;
		}

		public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length)
		{
			string s = GetString(i) ?? "";
			if (buffer == null) return s.Length;
			long n = Math.Max(0, Math.Min(length, s.Length - fieldOffset));
			s.CopyTo((int)fieldOffset, buffer, bufferOffset, (int)n);
			return n;
		}
	}
}
