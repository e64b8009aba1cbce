/*
 * Plays whole matches through the host commands: a scoring hit and the round after it, a
 * simultaneous clash, pausing, quitting from the pause menu, the fifth point ending the match, and
 * starting straight on a level. The last test goes through Host.Run, which loads a fresh copy
 * itself and returns what the host printed, so it needs no Host.Outside call.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{

	[Fact]
	public void AHatOnTheOthersBodyScoresAndTheNextRoundKeepsTheScore()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		Host.Dash(1);
		// The attacker part of Char1's hat touching Char2's head scores for player 1 and knocks
		// Char2's hat off.
		Host.Do("touch Char1/Head/hat/attacker Char2/Head", "wait 2");
		Assert.Equal(new[] { 1, 0 }, GameHelper.points);
		Assert.Null(Host.Char(2).transform.FindChild("Head/hat"));
		Assert.True(GameObject.Find("smack(Clone)").activeSelf);
		Host.Do("wait 32");
		Assert.Equal(1, UI.getItem("pointsChar1").GetComponent<PucksCollection>().val);
		Assert.True(Host.Shown("sc_debrief"));
		Assert.Null(GameObject.Find("smack(Clone)"));
		// The level1 load has been printed twice by now, and a third time 88 frames later, when
		// the next round runs with the score kept and both characters present.
		Assert.Equal(1, Host.Count("load: level1") - 1);
		Host.Do("wait 88");
		Assert.Equal(3, Host.Count("load: level1"));
		Assert.Equal(new[] { 1, 0 }, GameHelper.points);
		Assert.Equal(2, Object.FindObjectsOfType<MainChar>().Length);
	}

	[Fact]
	public void TwoHitsInOneMomentMakeBothBlinkAndNobodyScores()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		Host.Dash(1);
		Host.Dash(2);
		// Both hats land in the same frame, so neither player scores, the clash sound plays twice
		// and both characters turn invincible.
		Host.Do("touch Char1/Head/hat/attacker Char2/Head", "touch Char2/Head/hat/attacker Char1/Head", "wait 10");
		Assert.Equal(new[] { 0, 0 }, GameHelper.points);
		Assert.Equal(2, Host.Count("audio: hit_clash"));
		Assert.True(Host.Char(1).isInvincible && Host.Char(2).isInvincible);
		Renderer legs = Host.Char(1).transform.FindChild("legs").GetComponent<Renderer>();
		bool hidden = false;
		// Steps one frame at a time because the blink keeps toggling the renderer; any hidden
		// frame among these ten counts as a blink.
		for (int i = 0; i < 10; i++) { Engine.Frame(); hidden |= !legs.enabled; }
		Assert.True(hidden);
		Host.Do("wait 50");
		Assert.True(legs.enabled);
		Assert.False(Host.Char(1).isInvincible);
	}

	[Fact]
	public void AJoinedPadPausesAndResumesAndPlayWorkStopsMeanwhile()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		// Pad 3 has not joined, so its START leaves the game in play; pad 2's START pauses, and
		// the pause page belongs to pad 2.
		Host.Tap(3, "START");
		Assert.Equal(ActiveState.Play, PuppetMaster.gameState);
		Host.Tap(2, "START");
		Assert.Equal(ActiveState.Pause, PuppetMaster.gameState);
		Assert.True(Host.Shown("sc_pause"));
		Assert.Equal(2, UI.getItem("sc_pause").GetComponent<MultiPlayerInterface>().myPlayer);
		MainChar c = Host.Char(1);
		float vY = c.vY, vX = c.vX;
		// While paused, pad 1's START does not resume and stick input leaves both speeds
		// unchanged; only pad 2 resumes, after which the same stick raises vX.
		Host.Tap(1, "START");
		Host.Do("axis 1 LX 1", "wait 10");
		Assert.Equal(vY, c.vY);
		Assert.Equal(vX, c.vX);
		Host.Tap(2, "START");
		Assert.Equal(ActiveState.Play, PuppetMaster.gameState);
		Assert.False(Host.Shown("sc_pause"));
		Host.Do("wait 2");
		Assert.True(c.vX > vX);
	}

	[Fact]
	public void QuittingFromThePauseMenuGoesBackToTheMainScreenWithScoresReset()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		GameHelper.points[0] = 3;
		Host.Tap(1, "START");
		// Each stick push is followed by a return to 0, so it counts as one step; two steps down
		// select quitGameplay.
		Host.Do("wait 10", "axis 1 LY -1", "wait 2", "axis 1 LY 0", "wait 2", "axis 1 LY -1", "wait 2", "axis 1 LY 0", "wait 2");
		Assert.Equal("quitGameplay", UI.getItem("sc_pause").GetComponent<ControllerPage>().selectedButton.name);
		Host.Tap(1, "O");
		Host.Do("wait 40");
		Assert.True(Host.Shown("sc_splash"));
		Assert.False(Host.Shown("hud"));
		Assert.Equal(new[] { 0, 0 }, GameHelper.points);
		Assert.Equal(1, Host.Count("load: dummy"));
	}

	[Fact]
	public void TheFifthPointEndsTheMatchAndOReturnsToTheMainScreen()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		// Player 2 starts one short of five, so the next point ends the match.
		GameHelper.points[1] = 4;
		Host.Dash(2);
		Host.Do("touch Char2/Head/hat/attacker Char1/Head", "wait 95");
		Assert.Equal(ActiveState.Interface, PuppetMaster.gameState);
		Assert.True(Host.Shown("sc_debrief2") && Host.Shown("player2Win") && Host.Shown("player1Lose"));
		Assert.False(Host.Shown("player1Win"));
		Host.Do("wait 65");
		Timeline debrief = UI.getItem("sc_debrief").GetComponent<Timeline>();
		// Sixty-five frames later the debrief timeline has stopped, at step 61.
		Assert.False(debrief.playing);
		Assert.Equal(61, debrief.currentStep);
		Host.Tap(1, "O");
		Host.Do("wait 30");
		Assert.True(Host.Shown("sc_splash"));
		Assert.False(Host.Shown("sc_debrief2"));
		Assert.Equal(new[] { 0, 0 }, GameHelper.points);
	}

	[Fact]
	public void StartingOnTheLevelLoadsTheUIAndPlaysWithoutMenus()
	{
		// The host reads these lines as commands: ten frames pass, then show runs; the output must
		// hold the two loads in order, the Play state and an empty pages list, with no exception.
		string output = Host.Run("wait 10\nshow\n", "level1");
		Assert.Contains("load: level1\nload: UI\n", output);
		Assert.Contains("state Play", output);
		Assert.Contains("pages: \n", output);
		Assert.DoesNotContain("exception", output);
	}
}
