/*
 * Exercises SwEventManager: a sync fire reaches its listener at once, queued fires drain one per
 * Run in order, a delayed fire waits for engine time past its delay, and a removed listener stops
 * receiving.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// SwEventManager: sync events fire at once; queued and delayed ones fire one per Run (RockManUIMain.Update), when due.
public class SwEventManagerTests
{
	[Fact]
	public void SyncFiresAtOnceQueuedOnePerRunDelayedWhenDue()
	{
		Engine.Reset();
		SwEventManager ev = SwEventManager.instance;
		List<string> got = new List<string>();
		SwEvent_void onSync = () => got.Add("sync");
		ev.AddListener("TEST_SYNC", onSync);
		ev.AddListener("TEST_QUEUED", (SwEvent_dg<object>)(o => got.Add("queued" + o)));

		ev.FireEvent(true, "TEST_SYNC");
		ev.FireEvent(false, "TEST_QUEUED", (object)1);
		ev.FireEvent(false, "TEST_QUEUED", (object)2);
		Assert.Equal(new[] { "sync" }, got);
		ev.Run();
		Assert.Equal(new[] { "sync", "queued1" }, got);
		ev.Run();
		Assert.Equal(new[] { "sync", "queued1", "queued2" }, got);

		ev.FireEventDelay(0.5f, "TEST_QUEUED", 3);
		ev.Run();
		Assert.Equal(3, got.Count);
		// 0.6 seconds passes the 0.5-second delay, so the next Run delivers queued3.
		Engine.RunSeconds(0.6f);
		ev.Run();
		Assert.Equal("queued3", got[3]);

		ev.RemoveListener("TEST_SYNC", onSync);
		ev.FireEvent(true, "TEST_SYNC");
		// Still 4: onSync was removed, so this fire adds nothing.
		Assert.Equal(4, got.Count);
	}
}
