using System;
using System.IO;
using UnityEngine;
using Xunit;

// ResourceManager's PlayerPrefs values (the game result kept for the next login, the purchase being sent) are per user:
// a string saved reads back for that user only, until DelKey.
public class ResourceManagerTests
{
	[Fact]
	public void SavedStringReadsBackForItsUserUntilDeleted()
	{
		Engine.Reset();
		string before = Engine.PersistentDataPath;
		// A fresh folder per run, so no earlier prefs file is read; it is deleted at the end.
		string dir = Path.Combine(Path.GetTempPath(), "RockManPrefs_" + Guid.NewGuid().ToString("N"));
		Engine.PersistentDataPath = dir;
		GlobalObj.myInfo = new UserInfo();
		GlobalObj.myInfo.lUserID = 42;
		ResourceManager res = ResourceManager.instance;

		// Quotes and Hangul check that the string comes back unchanged.
		const string purchase = "{\"orderId\":\"GPA.1234\",\"name\":\"록맨 팩\"}";
		res.SaveString("BILL_PURCHASEINFO_KEY", purchase);
		Assert.Equal(purchase, res.LoadString("BILL_PURCHASEINFO_KEY"));
		GlobalObj.myInfo.lUserID = 43;
		// The same key under another user ID is a different entry.
		Assert.Equal(string.Empty, res.LoadString("BILL_PURCHASEINFO_KEY"));
		GlobalObj.myInfo.lUserID = 42;
		res.DelKey("BILL_PURCHASEINFO_KEY");
		Assert.Equal(string.Empty, res.LoadString("BILL_PURCHASEINFO_KEY"));
		Engine.PersistentDataPath = before;
		Directory.Delete(dir, true);
	}
}
