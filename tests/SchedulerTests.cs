/*
 * Tests the PuppetMaster scheduler, advancing time with Frames, which calls Engine.Frame n times.
 * WaitToDo delays an action by ticks counted only in a given game state and can be cancelled by
 * id. SetUpdate keeps one update per name. A Puppet's updates stop while the state is Pause.
 */
using System;
using UnityEngine;
using Xunit;

public class SchedulerTests
{
	static void Frames(int n) { while (n-- > 0) Engine.Frame(); }

	[Fact]
	public void BootRunsStubScriptThroughItsWaitToMasterStart()
	{
		string output = Host.Run("wait 140\nshow\nwait 10\n");
		Assert.True(output.IndexOf("load: UI") > output.IndexOf("frame 140"), output);
		Assert.Contains("music: menu", output);
	}

	[Fact]
	public void AWaitCountsOnlyTheTicksOfItsState()
	{
		int ran = 0;
		PuppetMaster.gameState = ActiveState.Interface;
		// Five Interface frames count nothing. In Play, two frames are still not enough, and the
		// action runs once on the third.
		PuppetMaster.WaitToDo(() => ran++, 2, ActiveState.Play);
		Frames(5);
		Assert.Equal(0, ran);
		PuppetMaster.gameState = ActiveState.Play;
		Frames(2);
		Assert.Equal(0, ran);
		Frames(1);
		Assert.Equal(1, ran);
		Frames(3);
		Assert.Equal(1, ran);
	}

	[Fact]
	public void AZeroWaitRunsOnTheNextTickNeverTheSameOne()
	{
		int ran = 0;
		// The update removes itself before registering the zero wait, so the wait is registered in
		// a single frame. Its action runs one frame later.
		PuppetMaster.SetUpdate(() => {
			PuppetMaster.SetUpdate(null, "zero");
			PuppetMaster.WaitToDo(() => ran = Time.frameCount, 0);
		}, "zero");
		Frames(1);
		int registered = Time.frameCount;
		Assert.Equal(0, ran);
		Frames(1);
		Assert.Equal(registered + 1, ran);
	}

	[Fact]
	public void ANamedUpdateIsReplacedAndRemovedByName()
	{
		string last = "";
		int calls = 0;
		PuppetMaster.SetUpdate(() => { last = "first"; calls++; }, "named");
		// Registering again under the same name replaces the first update, and null removes it.
		PuppetMaster.SetUpdate(() => { last = "second"; calls++; }, "named");
		Frames(2);
		Assert.Equal("second", last);
		Assert.Equal(2, calls);
		PuppetMaster.SetUpdate(null, "named");
		Frames(2);
		Assert.Equal(2, calls);
	}

	[Fact]
	public void CancelWaitToDoDropsTheWaitOfThatId()
	{
		int ran = 0;
		PuppetMaster.WaitToDo(() => ran++, 1, "cancelled", ActiveState.Generic);
		PuppetMaster.WaitToDo(() => ran += 10, 1, "kept", ActiveState.Generic);
		PuppetMaster.CancelWaitToDo("cancelled");
		Frames(3);
		Assert.Equal(10, ran);
	}

	[Fact]
	public void PlayWorkStopsWhilePausedAndResumesAfter()
	{
		int ticks = 0;
		Puppet pup = new GameObject("pupped").AddComponent<Puppet>();
		pup.SetUpdate(() => ticks++, "count");
		PuppetMaster.gameState = ActiveState.Play;
		Frames(3);
		Assert.Equal(3, ticks);
		PuppetMaster.gameState = ActiveState.Pause;
		Frames(3);
		Assert.Equal(3, ticks);
		PuppetMaster.gameState = ActiveState.Play;
		Frames(2);
		Assert.Equal(5, ticks);
		// The puppet is destroyed and a frame run, so it does not keep ticking into later tests.
		UnityEngine.Object.Destroy(pup.gameObject);
		Frames(1);
	}
}
