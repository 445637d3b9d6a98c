using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// DBManager.Init on a RockMan.DB of an older version adds the option columns its toption table lacks: options set
// then are read back after a restart.
public class DBManagerTests
{
	[Fact]
	public void InitAddsTheOptionColumnsAnOlderFileLacks()
	{
		Engine.Reset();
		string before = Engine.PersistentDataPath;
		string dir = Path.Combine(Path.GetTempPath(), "RockManDB_" + Guid.NewGuid().ToString("N"));
		Engine.PersistentDataPath = dir;
		string user = SystemInfo.deviceUniqueIdentifier;
		Directory.CreateDirectory(dir);
		// Pooling=False makes disposing the connection close the file, so DBManager opens it alone
		// and the folder can be deleted at the end.
		using (SqliteConnection old = new SqliteConnection("Data Source=" + Path.Combine(dir, "RockMan.DB") + ";Pooling=False"))
		{
			old.Open();
			SqliteCommand cmd = old.CreateCommand();
			// An older table: it has recv_msg but lacks hud_position, which Init has to add before
			// SetOption can store it.
			cmd.CommandText = "CREATE TABLE toption (user_id varchar(40), recv_msg tinyint)";
			cmd.ExecuteNonQuery();
		}

		DBManager db = new DBManager();
		db.Init();
		db.SetOption(user, "hud_position", 1);
		db.SetOption(user, "recv_msg", 0);
		db.Uninit();

		// A second manager reads the same file, as a restarted program would.
		DBManager db2 = new DBManager();
		db2.Init();
		// Default 7 matches neither stored value, so a fallback would fail the assert.
		Assert.Equal(1, db2.GetOption(user, "hud_position", 7));
		Assert.Equal(0, db2.GetOption(user, "recv_msg", 7));
		db2.Uninit();
		Engine.PersistentDataPath = before;
		Directory.Delete(dir, true);
	}
}
