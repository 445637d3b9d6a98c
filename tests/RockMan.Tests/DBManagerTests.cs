using System;
using System.IO;
using Mono.Data.SqliteClient;
using UnityEngine;
using Xunit;

// DBManager: options and the notice "today off" date live in <persistentDataPath>/RockMan.DB and survive a restart
// (read back through a new DBManager, i.e. a fresh connection to the file).
public class DBManagerTests
{
	static string s_before;

	static void Remove(string dir)
	{
		Engine.PersistentDataPath = s_before;
		Directory.Delete(dir, true);
	}

	static string FreshDataPath()
	{
		Engine.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "RockManDB_" + Guid.NewGuid().ToString("N"));
		s_before = Engine.PersistentDataPath;
		Engine.PersistentDataPath = dir;
		return dir;
	}

	[Fact]
	public void OptionsAndNoticeTodayOffDateAreStoredInTheFile()
	{
		string dir = FreshDataPath();
		string user = SystemInfo.deviceUniqueIdentifier;

		DBManager db = new DBManager();
		db.Init();
		Assert.True(File.Exists(Path.Combine(dir, "RockMan.DB")));
		// first start: the option row gets the game's defaults; an unknown user gets the caller's default
		Assert.Equal(1, db.GetOption(user, "sound", 7));
		Assert.Equal(0, db.GetOption(user, "hud_position", 7));
		Assert.Equal(7, db.GetOption("someone-else", "sound", 7));
		Assert.True(db.GetNotificationTodayOffDateTime(user).Year < 2000);
		db.SetOption(user, "sound", 0);
		db.SetOption(user, "hud_position", 1);
		db.SetNotificationTodayOffDateTime(user);
		db.Uninit();

		// restart: Init again on the existing file keeps what was stored
		DBManager db2 = new DBManager();
		db2.Init();
		Assert.Equal(0, db2.GetOption(user, "sound", 7));
		Assert.Equal(1, db2.GetOption(user, "hud_position", 7));
		Assert.Equal(1, db2.GetOption(user, "vibration", 7));
		DateTime off = db2.GetNotificationTodayOffDateTime(user);
		Assert.True((GlobalObj.GetLocalTime() - off).Duration() < TimeSpan.FromMinutes(1), "today-off date read back: " + off);
		DBManager saved = GlobalObj.dbMng;
		GlobalObj.dbMng = db2;
		try { Assert.False(GlobalObj.ShowNotification()); }
		finally { GlobalObj.dbMng = saved; db2.Uninit(); }
		Remove(dir);
	}

	[Fact]
	public void InitAddsTheOptionColumnsAnOlderFileLacks()
	{
		string dir = FreshDataPath();
		string user = SystemInfo.deviceUniqueIdentifier;
		Directory.CreateDirectory(dir);
		using (SqliteConnection old = new SqliteConnection("URI=file:" + Path.Combine(dir, "RockMan.DB")))
		{
			old.Open();
			Exec(old, "CREATE TABLE toption (user_id varchar(40), recv_msg tinyint)");
		}

		DBManager db = new DBManager();
		db.Init();
		db.SetOption(user, "hud_position", 1);
		db.SetOption(user, "recv_msg", 0);
		db.Uninit();

		DBManager db2 = new DBManager();
		db2.Init();
		Assert.Equal(1, db2.GetOption(user, "hud_position", 7));
		Assert.Equal(0, db2.GetOption(user, "recv_msg", 7));
		db2.Uninit();
		Remove(dir);
	}

	static void Exec(SqliteConnection c, string sql)
	{
		System.Data.IDbCommand cmd = c.CreateCommand();
		cmd.CommandText = sql;
		cmd.ExecuteNonQuery();
	}
}
