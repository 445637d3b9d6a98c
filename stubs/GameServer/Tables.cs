// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// The game's tables (src/Assets/Resources/Info/*.txt, the files the client's UIScriptManager reads), read for the prices
// and rewards the server hands out: only the columns each row class below names, by their index in Load. Plain CSV, no
// header; a missing file or a row that does not parse is skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GameServer
{
	public class RobotRow { public int Type; public int PriceLCell; public int[] LockCardTypes = new int[3]; }
	public class CardRow { public int Id; public string Name; public int Type; public int Grade; public int MaxLevel; public int MaxExp; public int SellPrice; public int UpgradeCost; }
	public class ShopRow { public int Id; public int PriceType; public int Price; public int Tab; public int Pos; public int BuyType; public int[] Param = new int[4]; }
	public class InstantItemRow { public int Id; public int Price; }
	public class SubMissionRow { public int Type; public int Value; public int RewardType; public int RewardValue; }
	public class MissionRow { public int Id; public int Stage; public SubMissionRow[] Sub = new SubMissionRow[5]; public int RewardCardId; public int RewardRCoinMin; public int RewardRCoinMax; public int RewardCardProb; }
	public class QuestRow { public int Id; public int Type; public int Condition; public int RewardType; public int RewardParam; }
	public class RewardRow { public int Type; public int Value; }

	public class Tables
	{
		public readonly List<RobotRow> Robots = new List<RobotRow>();
		public readonly List<CardRow> Cards = new List<CardRow>();
		public readonly List<ShopRow> Shop = new List<ShopRow>();
		public readonly List<InstantItemRow> InstantItems = new List<InstantItemRow>();
		public readonly List<MissionRow> Missions = new List<MissionRow>();		// file order (NextMission follows it)
		public readonly Dictionary<int, List<int>> CardRewards = new Dictionary<int, List<int>>();
		public readonly List<QuestRow> Quests = new List<QuestRow>(), DailyQuests = new List<QuestRow>(), WeekQuests = new List<QuestRow>();
		public readonly List<RewardRow[]> AttendRewards = new List<RewardRow[]>();
		public string Folder;

		// <dir>, else src/Assets/Resources/Info found upward from the current directory, the executable or this assembly.
		public static string FindFolder(string dir)
		{
			if (!string.IsNullOrEmpty(dir)) return dir;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Path.GetDirectoryName(typeof(Tables).Assembly.Location) })
			{
				if (string.IsNullOrEmpty(start)) continue;
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "src", "Assets", "Resources", "Info");
					if (Directory.Exists(p)) return p;
					p = Path.Combine(d.FullName, "Assets", "Resources", "Info");
					if (Directory.Exists(p)) return p;
				}
			}
			return null;
		}

		public static Tables Load(string dir)
		{
			Tables t = new Tables();
			t.Folder = FindFolder(dir);
			foreach (string[] c in Rows(t.Folder, "PlayerInfo"))
			{
				RobotRow r = new RobotRow { Type = I(c, 0), PriceLCell = I(c, 18) };
				for (int i = 0; i < 3; i++) r.LockCardTypes[i] = I(c, 19 + i);
				t.Robots.Add(r);
			}
			foreach (string[] c in Rows(t.Folder, "MemoryCardInfo"))
			{
				if (I(c, 3) == 0) continue;
				t.Cards.Add(new CardRow { Id = I(c, 0), Name = S(c, 1), Type = I(c, 2), Grade = I(c, 3), MaxLevel = I(c, 4), MaxExp = I(c, 5), SellPrice = I(c, 8), UpgradeCost = I(c, 9) });
			}
			foreach (string[] c in Rows(t.Folder, "ShopItem"))
			{
				ShopRow r = new ShopRow { Id = I(c, 0), PriceType = I(c, 3), Price = I(c, 4), Tab = I(c, 5), Pos = I(c, 6), BuyType = I(c, 8) };
				for (int i = 0; i < 4; i++) r.Param[i] = I(c, 9 + i);
				t.Shop.Add(r);
			}
			foreach (string[] c in Rows(t.Folder, "InstantItem"))
				t.InstantItems.Add(new InstantItemRow { Id = I(c, 0), Price = I(c, 3) });
			foreach (string[] c in Rows(t.Folder, "MissionInfo", 2))
			{
				MissionRow m = new MissionRow { Id = I(c, 2), Stage = I(c, 3) };
				for (int s = 0; s < 5; s++)
					m.Sub[s] = new SubMissionRow { Type = I(c, 8 + 4 * s), Value = I(c, 9 + 4 * s), RewardType = I(c, 10 + 4 * s), RewardValue = I(c, 11 + 4 * s) };
				m.RewardCardId = I(c, 28); m.RewardRCoinMin = I(c, 29); m.RewardRCoinMax = I(c, 30); m.RewardCardProb = I(c, 31);
				t.Missions.Add(m);
			}
			foreach (string[] c in Rows(t.Folder, "CardReward"))
			{
				List<int> types = new List<int>();
				for (int i = 1; i <= 7; i += 2) if (I(c, i) != 0) types.Add(I(c, i));
				if (!t.CardRewards.ContainsKey(I(c, 0))) t.CardRewards[I(c, 0)] = types;
			}
			ReadQuests(t.Folder, "Quest", t.Quests);
			ReadQuests(t.Folder, "QuestDaily", t.DailyQuests);
			ReadQuests(t.Folder, "QuestWeek", t.WeekQuests);
			foreach (string[] c in Rows(t.Folder, "AttendReward", 1))
				t.AttendRewards.Add(new[] { new RewardRow { Type = I(c, 1), Value = I(c, 2) }, new RewardRow { Type = I(c, 3), Value = I(c, 4) } });
			return t;
		}

		static void ReadQuests(string folder, string name, List<QuestRow> list)
		{
			foreach (string[] c in Rows(folder, name))
			{
				if (I(c, 3) == 0) continue;
				list.Add(new QuestRow { Id = I(c, 0), Type = I(c, 3), Condition = I(c, 6), RewardType = I(c, 9), RewardParam = I(c, 10) });
			}
		}

		static IEnumerable<string[]> Rows(string folder, string name, int keyCol = 0)
		{
			if (folder == null) yield break;
			string path = Path.Combine(folder, name + ".txt");
			if (!File.Exists(path)) yield break;
			foreach (string line in File.ReadAllText(path).Split('\n'))
			{
				if (line.Trim().Length == 0) continue;
				string[] cols = line.Split(',');
				int dummy;
				if (keyCol >= cols.Length || !int.TryParse(cols[keyCol].Trim().TrimStart('\uFEFF'), NumberStyles.Integer, CultureInfo.InvariantCulture, out dummy)) continue;
				yield return cols;
			}
		}

		static int I(string[] c, int i)
		{
			int v;
			if (i < c.Length && int.TryParse(c[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v;
			float f;
			if (i < c.Length && float.TryParse(c[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return (int)f;
			return 0;
		}

		static string S(string[] c, int i) { return i < c.Length ? c[i].Trim() : ""; }

		#region Lookups
		public RobotRow Robot(int type) { return Robots.Find(r => r.Type == type); }
		public CardRow CardByType(int type) { return Cards.Find(r => r.Type == type); }
		public ShopRow ShopItem(int id) { return Shop.Find(r => r.Id == id); }
		public MissionRow Mission(int id) { return Missions.Find(r => r.Id == id); }

		// The mission after <id> in file order, skipping world tabs (id % 100 == 0): UIScriptManager.NextMission.
		public MissionRow NextMission(int id)
		{
			int i = Missions.FindIndex(r => r.Id == id);
			if (i < 0) return null;
			for (int j = i + 1; j < Missions.Count; j++)
				if (Missions[j].Id % 100 != 0) return Missions[j];
			return Missions[i];
		}
		#endregion
	}
}
