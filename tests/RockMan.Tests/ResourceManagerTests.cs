using System;
using System.IO;
using UnityEngine;
using Xunit;

// ResourceManager's PlayerPrefs values go through GoToHell: neither the key nor the value is stored in plain form,
// both read back (also from the file after a reload), and the key is per user.
public class ResourceManagerTests
{
	[Fact]
	public void SavedValuesAreHiddenInPlayerPrefsAndReadBackPerUser()
	{
		Engine.Reset();
		string before = Engine.PersistentDataPath;
		string dir = Path.Combine(Path.GetTempPath(), "RockManPrefs_" + Guid.NewGuid().ToString("N"));
		Engine.PersistentDataPath = dir;
		GlobalObj.myInfo = new UserInfo();
		GlobalObj.myInfo.lUserID = 42;
		ResourceManager res = ResourceManager.instance;

		const string purchase = "{\"orderId\":\"GPA.1234\",\"name\":\"록맨 팩\"}";
		res.SaveString("BILL_PURCHASEINFO_KEY", purchase);
		res.SaveInt("TUTORIAL_SHOPPANEL_KEY", 1);
		Assert.False(PlayerPrefs.HasKey("BILL_PURCHASEINFO_KEY42"));
		string file = File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt"));
		Assert.DoesNotContain("BILL_PURCHASEINFO_KEY", file);
		Assert.DoesNotContain("GPA.1234", file);
		Assert.DoesNotContain("\ti\t1\n", file);

		// reload PlayerPrefs from the file (another data path and back), then read through the game's API
		Engine.PersistentDataPath = dir + "_other";
		Assert.Equal(string.Empty, res.LoadString("BILL_PURCHASEINFO_KEY"));
		Engine.PersistentDataPath = dir;
		Assert.Equal(purchase, res.LoadString("BILL_PURCHASEINFO_KEY"));
		Assert.Equal(1, res.LoadInt("TUTORIAL_SHOPPANEL_KEY"));

		// another user on the same device sees nothing; DelKey removes the value
		GlobalObj.myInfo.lUserID = 43;
		Assert.Equal(string.Empty, res.LoadString("BILL_PURCHASEINFO_KEY"));
		Assert.Equal(0, res.LoadInt("TUTORIAL_SHOPPANEL_KEY"));
		GlobalObj.myInfo.lUserID = 42;
		res.DelKey("BILL_PURCHASEINFO_KEY");
		Assert.Equal(string.Empty, res.LoadString("BILL_PURCHASEINFO_KEY"));
		Engine.PersistentDataPath = before;
		Directory.Delete(dir, true);
		if (Directory.Exists(dir + "_other")) Directory.Delete(dir + "_other", true);
	}
}
