/*
 * Keeps a local SQLite database of per-device user, option and mission records. Init must run
 * first: it opens the file under the persistent data path, creates or upgrades three tables and
 * inserts default user and option rows keyed by the device's unique identifier; Uninit closes the
 * connection. Every statement is built by string concatenation and run through Query, which reuses
 * the one connection and keeps the newest command and reader in fields. Mission ids and mission
 * numbers pass through GoToHell.Encrypt before both writes and lookups, so stored rows match only
 * when read back through the same public methods.
 */
using UnityEngine;
using System;
using Mono.Data.SqliteClient;

public class DBManager
{
	string connection;
	System.Data.IDbConnection dbcon;
	/// <summary>
	/// dbcmd and reader refer to the most recent statement run by Query; CloseDB clears them.
	/// </summary>
	System.Data.IDbCommand dbcmd;
	System.Data.IDataReader reader;
	/// <summary>
	/// SQLite's built-in schema table, queried by HasTable.
	/// </summary>
	static string TMaster = "sqlite_master";
	static string TUser = "tuser";
	static string TOption = "toption";
	static string TMission = "tmission";

	public void Init()
	{
		OpenDB("RockMan.DB");
		
		// Create Table
		CreateTableUser();
		CreateTableOption();
		CreateTableMission();

		// Insert
		InsUser(SystemInfo.deviceUniqueIdentifier.ToString());
		InsOption(SystemInfo.deviceUniqueIdentifier.ToString());
	}

	static string Escape(string value)
	{
		// Doubles single quotes so a value fits inside a quoted SQL literal, e.g. it's becomes
		// it''s; null passes through unchanged.
		return null == value ? value : value.Replace("'", "''");
	}

	bool HasTable(string tableName)
	{
		System.Data.IDataReader reader;
		
		// Any row back means the table exists; the name is placed unescaped, and callers pass only
		// the class's own table constants.
		reader = Query("SELECT name FROM " + TMaster + " WHERE type='table' AND name='" + tableName + "'");
		if( reader.Read() ) return true;
		
		return false;
	}

	#region CreateTable
	void CreateTableUser()
	{
		if( HasTable(TUser) )
			return;
		
		string sql;
		sql = "CREATE TABLE " + TUser + " (";
		sql += "user_id varchar(40)";
		sql += ",notification_todayoff_date datetime";
		sql += ",event_todayoff_date datetime";
		sql += ",reg_date datetime";
		sql += ")";
		// Runs only when the table is missing, so an existing user table keeps its columns
		// unchanged.
		Query(sql);
	}

	bool HasColumn(System.Data.IDataReader _reader, string column)
	{
		for( int i = 0; i < _reader.FieldCount; i ++ )
		{
			// Case-sensitive comparison against each column name in the reader's schema.
			if( column.CompareTo(_reader.GetName(i)) == 0 )
				return true;
		}

		return false;
	}

	void AddColumn(string table, string column, string dataType)
	{
		string sql;
		sql = "ALTER TABLE " + table + " add column " + column + " " + dataType;
		Query(sql);
	}

	void CreateTableOption()
	{
		System.Data.IDataReader reader;
		string sql;
		if( HasTable(TOption) )
		{
			// The query serves only to expose the column list through the reader; matching rows
			// are not needed.
			sql = "select * from " + TOption + " where user_id = 0";
			reader = Query(sql);
			
			// Each missing option column is appended, so a table lacking any of the seven gains it
			// without losing rows.
			if( HasColumn(reader, "recv_msg") == false )
				AddColumn(TOption, "recv_msg", "tinyint");
			
			if( HasColumn(reader, "screen_off") == false )
				AddColumn(TOption, "screen_off", "tinyint");

			if( HasColumn(reader, "vibration") == false )
				AddColumn(TOption, "vibration", "tinyint");

			if( HasColumn(reader, "background_music") == false )
				AddColumn(TOption, "background_music", "tinyint");

			if( HasColumn(reader, "sound") == false )
				AddColumn(TOption, "sound", "tinyint");

			if( HasColumn(reader, "control") == false )
				AddColumn(TOption, "control", "tinyint");

			if( HasColumn(reader, "hud_position") == false )
				AddColumn(TOption, "hud_position", "tinyint");
		}
		else
		{
			sql = "CREATE TABLE " + TOption + " (";
			sql += "user_id varchar(40)";
			sql += ",recv_msg tinyint";
			sql += ",screen_off tinyint";
			sql += ",vibration tinyint";
			sql += ",background_music tinyint";
			sql += ",sound tinyint";
			sql += ",control tinyint";
			sql += ",hud_position tinyint";
			sql += ")";
			Query(sql);
		}
	}
	
	void CreateTableMission()
	{
		if( HasTable(TMission) )
			return;
		
		string sql;
		sql = "CREATE TABLE " + TMission + " (";
		sql += "id bigint";
		sql += ",mission int";
		sql += ",start_time int";
		sql += ",end_time int";
		sql += ")";
		Query(sql);
	}
	#endregion

	public void Uninit()
	{
		CloseDB();
	}

	/// <summary>
	/// Drops the last five characters of Application.dataPath, e.g. '.../myappname.app/Data'
	/// becomes '.../myappname.app'.
	/// </summary>
	public static string GetiPhoneDocumentsPath()
	{
		// Your game has read+write access to /var/mobile/Applications/XXXXXXXXXXXXXXXXXXXXX/Documents
		// Application.dataPath returns
		// var/mobile/Applications/XXXXXXXXXXXXXXXXXXXXXXXXXXXXX/myappname.app/Data
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		return path;
	}
	
	// sql db control
	void OpenDB(string path)
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			// Both branches build the same URI-style connection string: the persistent data path
			// followed by /RockMan.DB.
			connection = "URI=file:" + Application.persistentDataPath + "/" + path;
		}
		else
		{
			// for windows or mac
			connection = "URI=file:" + Application.persistentDataPath + "/" + path;
		}
		dbcon = new SqliteConnection(connection);
		dbcon.Open();
	}

	void CloseDB()
	{
		// Afterwards dbcon is null, so any further Query call throws until Init opens the database
		// again.
		reader = null;
		dbcmd = null;
		
		dbcon.Close();
		dbcon = null;
	}

	public System.Data.IDataReader Query(string query)
	{
		// Every statement, including CREATE, ALTER, INSERT and UPDATE, runs through ExecuteReader;
		// the new reader replaces the one held in the field.
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		reader = dbcmd.ExecuteReader();
		return reader;
	}

	#region HsqlMisc commands
	// table insert
	public void InsUser(string userID)
	{
		System.Data.IDataReader reader;
		string sql;
		
		// check exist
		sql = "select user_id from " + TUser + " where user_id = '" + Escape(userID) + "'";
		reader = Query(sql);
		// An existing row for this device makes the insert a no-op, so repeated Init calls keep a
		// single user row.
		if( reader.Read() )
			return;
		
		sql = "insert into " + TUser + " (";
		sql += "user_id";
		sql += ",notification_todayoff_date";
		sql += ",event_todayoff_date";
		sql += ",reg_date";
		sql += ") values (";
		
		sql += "'" + Escape(userID) + "'";
		// Both today-off dates start at 0; reg_date is concatenated raw, so GetDBDateTime must
		// return text that is already a valid SQL value.
		sql += ",0";
		sql += ",0";
		sql += "," + GlobalObj.GetDBDateTime();
		sql += ")";

		Query(sql);
	}

	public void InsOption(string userID)
	{
		System.Data.IDataReader reader;
		string sql;
		
		// check exist
		sql = "select user_id from toption where user_id = '" + Escape(userID) + "'";
		reader = Query(sql);
		// Same existence check as InsUser, keeping one option row per device id.
		if( reader.Read() )
			return;
		
		sql = "insert into toption (";
		sql += "user_id";
		sql += ",recv_msg";
		sql += ",screen_off";
		sql += ",vibration";
		sql += ",background_music";
		sql += ",sound";
		sql += ",control";
		sql += ",hud_position";
		sql += ") values (";
		
		sql += "'" + Escape(userID) + "'";
		sql += "," + 1;	// recv_msg
		sql += "," + 0;	// screen_off
		sql += "," + 1;	// vibration
		sql += "," + 1;	// background_music
		sql += "," + 1;	// sound
		sql += "," + 0;	// control
		sql += "," + 0;	// hud_position
		sql += ")";
		
		Query(sql);
	}

	// table update
	void UpdateTMission(long userID, int mission, string column, string _value)
	{
		string sql;
		// Column and value are inserted unquoted, so _value must be a numeric literal; callers
		// pass ids already transformed by GoToHell.Encrypt, and this method does not transform
		// them again.
		sql = "update " + TMission + " set " + column + " = " + _value + " where id = " + userID + " and mission = " + mission;
		Query(sql);
	}

	public void UpdateMissionStartTime(long userID, int mission, int startTime)
	{
		// Transforming before the lookup means rows store the encrypted id and mission; reads must
		// apply the same transform, as GetMissionStartTime does.
		userID = GoToHell.Encrypt(userID);
		mission = GoToHell.Encrypt(mission);

		System.Data.IDataReader reader;
		string sql;
		sql = "select id from " + TMission + " where id = " + userID + " and mission = " + mission;
		reader = Query(sql);
		// Acts as an upsert: an existing row only gets a new start_time, otherwise a row is
		// inserted with end_time 0.
		if( reader.Read() )
		{
			UpdateTMission(userID, mission, "start_time", startTime.ToString());
		}
		else
		{
			string query;
			query = "insert into " + TMission + " (";
			query += "id";
			query += ",mission";
			query += ",start_time";
			query += ",end_time";
			query += ") values (";
			
			query += userID;
			query += "," + mission;
			query += "," + startTime;
			query += ",0";
			query += ")";
			
			Query(query);
		}
	}

	public void UpdateMissionEndTime(long userID, int mission, int endTime)
	{
		userID = GoToHell.Encrypt(userID);
		mission = GoToHell.Encrypt(mission);

		System.Data.IDataReader reader;
		string sql;
		sql = "select id from " + TMission + " where id = " + userID + " and mission = " + mission;
		reader = Query(sql);
		// Without a row made by UpdateMissionStartTime nothing is written, so an end time is
		// recorded only after a start time.
		if( reader.Read() )
		{
			// '#0' writes the integer with at least one digit and no group separators, e.g. 12345.
			UpdateTMission(userID, mission, "end_time", endTime.ToString("#0"));
		}
	}

	public void SetNotificationTodayOffDateTime(string userID)
	{
		string sql;
		// GetDBDateTime's result is concatenated unquoted; an unknown userID updates no rows.
		sql = "update " + TUser + " set notification_todayoff_date = " + GlobalObj.GetDBDateTime() + " where user_id = '" + Escape(userID) + "'";
		Query(sql);
	}

	public DateTime GetNotificationTodayOffDateTime(string userID)
	{
		System.Data.IDataReader reader;
		string sql;
		sql = "select notification_todayoff_date from " + TUser + " where user_id = '" + Escape(userID) + "'";
		reader = Query(sql);
		if( reader.Read() )
		{
			// With no row for the user the result is new DateTime(0L), which equals
			// DateTime.MinValue.
			return reader.GetDateTime(0);
		}

		return new DateTime(0L);
	}

	public void SetEventTodayOffDateTime(string userID)
	{
		string sql;
		sql = "update " + TUser + " set event_todayoff_date = " + GlobalObj.GetDBDateTime() + " where user_id = '" + Escape(userID) + "'";
		Query(sql);
	}
	
	public DateTime GetEventTodayOffDateTime(string userID)
	{
		System.Data.IDataReader reader;
		string sql;
		sql = "select event_todayoff_date from " + TUser + " where user_id = '" + Escape(userID) + "'";
		reader = Query(sql);
		if( reader.Read() )
		{
			return reader.GetDateTime(0);
		}
		
		return new DateTime(0L);
	}


	// table option
	void UpdateTOption(string userID, string column, string _value)
	{
		string sql;
		// column is placed unescaped, so it must be one of the option table's column names; _value
		// comes from SetOption as an integer string.
		sql = "update " + TOption + " set " + column + " = " + _value + " where user_id = '" + Escape(userID) + "'";
		Query(sql);
	}

	System.Data.IDataReader SelectTOption(string userID, string column)
	{
		System.Data.IDataReader reader;
		string sql;
		sql = "select " + column + " from " + TOption + " where user_id = '" + Escape(userID) + "'";	
		reader = Query(sql);
		return reader;
	}
	
	System.Data.IDataReader SelectTMission(long userID, int mission, string column)
	{
		System.Data.IDataReader reader;
		string sql;
		// No transform is applied here; both callers pass ids already run through
		// GoToHell.Encrypt.
		sql = "select " + column + " from " + TMission + " where id = " + userID + " and mission = " + mission;
		reader = Query(sql);
		return reader;
	}

	// option
	public void SetOption(string userID, string column, int _value)
	{
		UpdateTOption(userID, column, _value.ToString());
	}

	/// <summary>
	/// Returns defaultValue only when no option row exists for userID.
	/// </summary>
	public int GetOption(string userID, string column, int defaultValue)
	{
		System.Data.IDataReader reader = SelectTOption(userID, column);
		if( reader.Read() )
		{
			return reader.GetInt32(0);
		}
		
		return defaultValue;
	}

	public int GetMissionStartTime(long userID, int mission)
	{
		// Applies the same GoToHell.Encrypt transform as the writers, so plain ids are passed in;
		// 0 is returned when no row matches.
		userID = GoToHell.Encrypt(userID);
		mission = GoToHell.Encrypt(mission);

		System.Data.IDataReader reader = SelectTMission(userID, mission, "start_time");
		if( reader.Read() )
		{
			return reader.GetInt32(0);
		}
		
		return 0;
	}

	public int GetMissionEndTime(long userID, int mission)
	{
		// Same transform and 0 fallback as GetMissionStartTime, reading end_time instead.
		userID = GoToHell.Encrypt(userID);
		mission = GoToHell.Encrypt(mission);

		System.Data.IDataReader reader = SelectTMission(userID, mission, "end_time");
		if( reader.Read() )
		{
			return reader.GetInt32(0);
		}

		return 0;
	}
	#endregion
}
