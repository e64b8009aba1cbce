/*
 * Drives the whole program through Host, covering boot, pads joining and leaving, the tutorial,
 * loading the match, the pause menu, UI reactions and the static UI helpers. Host.Tap and
 * Host.Stick emulate pad input. Host.Do runs script lines such as "wait N" and "axis pad stick
 * value". Host.Count counts logged lines such as "load: level1", so loads add up across boot,
 * match start and restart within one test. Assertions depend on exact frame counts after Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{

	[Fact]
	public void BootShowsTheMainScreenWithTheLevelBehind()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		// After 150 frames the splash page is up, menu music has started once, and level1 is
		// loaded once behind it.
		Host.Do("wait 150");
		Assert.True(Host.Shown("sc_splash"));
		Assert.False(Host.Shown("sc_pause"));
		Assert.Equal(1, Host.Count("music: menu"));
		Assert.Equal(1, Host.Count("load: level1"));
		// The debrief page's timeline has an instruction registered at step 60, and instructions
		// is indexed by step.
		Assert.NotNull(UI.getItem("sc_debrief").GetComponent<Timeline>().instructions[60]);
	}

	[Fact]
	public void PadsOneAndTwoJoinOnceAndLeaveAndStartIsOfferedFromTwo()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		Host.Do("wait 160");
		// Pad 1's second tap and pad 3's tap add no player, and the proceed click plays only once.
		Host.Tap(1, "O");
		Host.Tap(1, "O");
		Host.Tap(3, "O");
		Assert.Equal(new[] { 1 }, FPI.players);
		Assert.Equal(1, Host.Count("audio: UI_Click_Proceed"));
		Assert.False(Host.Shown("pressStart"));
		Host.Tap(2, "O");
		Assert.Equal(new[] { 1, 2 }, FPI.players);
		Assert.True(Host.Shown("pressStart"));
		// "A" on pad 2 removes it again, and pressStart hides once only one player remains.
		Host.Tap(2, "A");
		Assert.Equal(new[] { 1 }, FPI.players);
		Assert.False(Host.Shown("pressStart"));
	}

	[Fact]
	public void StartShowsTheTutorialThenTheTransitionLoadsTheMatch()
	{
		if (Host.Outside(this)) return;
		Host.JoinBoth();
		Host.Do("wait 12");
		Host.Tap(1, "START");
		Assert.True(Host.Shown("sc_tuto"));
		Assert.False(Host.Shown("sc_splash"));
		Host.Do("wait 12");
		Host.Tap(1, "O");
		Assert.False(Host.Shown("sc_tuto"));
		Timeline transit = UI.getItem("Transition").GetComponent<Timeline>();
		// Frames run until the transition reaches step 20. The loop is capped at 100 frames so a
		// stalled timeline ends it instead of hanging.
		for (int i = 0; i < 100 && transit.currentStep < 20; i++) Engine.Frame();
		Assert.True(Host.Shown("Transition"));
		// At step 20 only the boot load has happened, and the very next frame issues the match
		// load.
		Assert.Equal(1, Host.Count("load: level1"));
		Engine.Frame();
		Assert.Equal(2, Host.Count("load: level1"));
		Host.Do("wait 10");
		// Names are sorted, so the order in which FindObjectsOfType returns the two characters
		// does not matter.
		Assert.Equal(new[] { "Char1", "Char2" }, Object.FindObjectsOfType<MainChar>().Select(c => c.name).OrderBy(n => n));
	}
}

public class MenuTests2
{
	[Fact]
	public void ThePauseMenuMovesBetweenButtonsAndRunsTheSelectedOne()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		Host.Tap(1, "START");
		Assert.True(Host.Shown("sc_pause"));
		ControllerPage menu = UI.getItem("sc_pause").GetComponent<ControllerPage>();
		Assert.Equal("resume", menu.selectedButton.name);
		// This push comes within the ten ignored ticks after the page shows, so resume stays
		// selected. The push after the wait moves to restart.
		Host.Stick(1, "LY", -1);
		Assert.Equal("resume", menu.selectedButton.name);
		Host.Do("wait 10");
		Host.Stick(1, "LY", -1);
		Assert.Equal("restart", menu.selectedButton.name);
		Host.Do("wait 20");
		// Twenty frames later the selected button has scaled to 1.2 while the other is back at 1,
		// compared to two decimals.
		Assert.Equal(1.2f, UI.getItem("restart").transform.localScale.x, 2);
		Assert.Equal(1f, UI.getItem("resume").transform.localScale.x, 2);
		Host.Tap(1, "O");
		Host.Do("wait 30");
		// A third load follows the boot load and the match load, and the pause page hides.
		Assert.Equal(3, Host.Count("load: level1"));
		Assert.False(Host.Shown("sc_pause"));
	}

	[Fact]
	public void ReactionsRunOnTheirTriggersAndTheOwnLookRunsWhenNoneIntercepts()
	{
		if (Host.Outside(this)) return;
		Host.JoinBoth();
		// pressStart is intercepted and its timeline is playing, whereas the tutorial page is not
		// intercepted.
		Assert.True(UI.getItem("pressStart").GetComponent<UI>().intercepted);
		Assert.True(UI.getItem("pressStart").GetComponent<Timeline>().playing);
		Host.Do("wait 12");
		Host.Tap(1, "START");
		Assert.False(UI.getItem("sc_tuto").GetComponent<UI>().intercepted);
		Host.Do("wait 12");
		Host.Tap(1, "O");
		for (int i = 0; i < 100 && !Host.Shown("fight"); i++) Engine.Frame();
		// "fight" appears rotated to 330 degrees and settles to 0 within 140 frames.
		Assert.Equal(330f, UI.getItem("fight").transform.localRotation.eulerAngles.z, 0);
		Host.Do("wait 140");
		Assert.Equal(0f, UI.getItem("fight").transform.localRotation.eulerAngles.z, 1);
		Host.Tap(1, "START");
		// The pause page starts below y = -300 and slides to 0 within 30 frames.
		Assert.True(UI.getItem("sc_pause").transform.localPosition.y < -300);
		Host.Do("wait 30");
		Assert.Equal(0f, UI.getItem("sc_pause").transform.localPosition.y, 1);

		UI.getPage("shop").show(false, false);
		Host.Do("wait 1");
		// The selected armory tab shows the bold font at scale 1.157. After a right push it turns
		// regular at scale 1 and the quests tab takes the 1.157 scale.
		SectionButton armory = UI.getItem("armoryTab").GetComponent<SectionButton>();
		tk2dTextMesh label = armory.GetComponentInChildren<tk2dTextMesh>();
		Assert.Equal("bold", label.font.name);
		Assert.Equal(1.157f, armory.transform.localScale.x, 3);
		Assert.True(Host.Shown("armory"));
		Host.Do("wait 10");
		Host.Stick(1, "LX", 1);
		Host.Do("wait 20");
		Assert.Equal("regular", label.font.name);
		Assert.Equal(1f, armory.transform.localScale.x, 2);
		Assert.Equal(1.157f, UI.getItem("questsTab").transform.localScale.x, 2);
	}

	[Fact]
	public void UIHelpers()
	{
		if (Host.Outside(this)) return;
		Host.Start();
		Host.Do("wait 150");
		UI.showGroup("hud");
		Assert.True(Host.Shown("hud") && Host.Shown("hud2"));
		UI.hideGroup("hud");
		Assert.False(Host.Shown("hud") || Host.Shown("hud2"));
		UI.setText("pauseTitle", "PAUSED");
		Assert.Equal("PAUSED", UI.getText("pauseTitle"));

		UI.getPage("sc_pause").show(false, false);
		UI resume = UI.getItem("resume").GetComponent<UI>();
		Assert.Same(UI.getPage("sc_pause"), UI.getParent(resume.gameObject));
		UI.darkenBehind(UI.getItem("sc_pause"), false);
		Assert.True(Host.Shown("DarkBG"));
		// darkenBehind shows DarkBG at world z = 15, and undarken hides it again.
		Assert.Equal(15f, UI.getItem("DarkBG").transform.position.z);
		UI.undarken(false);
		Assert.False(Host.Shown("DarkBG"));
		// hideParent hides the page that holds the given button.
		FPI.instance.hideParent(resume);
		Assert.False(Host.Shown("sc_pause"));

		Button restart = UI.getItem("restart").GetComponent<Button>(), tab = UI.getItem("armoryTab").GetComponent<Button>();
		UI.disableButtonClass("menuButton");
		Assert.False(restart.available);
		UI.enableButtonClass("menuButton");
		Assert.True(restart.available);
		// Here restart ends up unavailable while the armory tab stays available. disableAllButtons
		// then turns the tab off too.
		UI.disableAllButtonsBut("standard");
		Assert.False(restart.available);
		Assert.True(tab.available);
		UI.disableAllButtons();
		Assert.False(tab.available);
		UI.enableAllButtons();
		Assert.True(restart.available && tab.available);

		// spacify groups thousands with commas and keeps the minus sign. Numbers below 1000 get no
		// separator.
		Assert.Equal("-1,234,567", UI.spacify(-1234567));
		Assert.Equal("999", UI.spacify(999));
		Assert.Equal("01:15:40", UI.timify(754));
	}
}
