/*
 * Drives characters through a match from the outside: joining and starting, walking, jumping and
 * landing, contacts from different sides, then charging and releasing a dash. Field reads
 * non-public MainChar fields by reflection, so the tests can check the focus ring and the dash
 * cooldown.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// Looks the field up on MainChar only, so a name not declared there gives a null FieldInfo and
	/// the GetValue call throws.
	/// </summary>
	static object Field(object o, string name) { return typeof(MainChar).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }


	[Fact]
	public void AMatchStartsWithOneCharacterPerPlayerAndControlsOnRealRealStart()
	{
		if (Host.Outside(this)) return;
		Host.JoinBoth();
		Host.Do("wait 12");
		Host.Tap(1, "START");
		Host.Do("wait 12");
		Host.Tap(1, "O");
		// Runs single frames until the characters exist, for at most 200 frames, so the test does
		// not hang on an exact spawn time.
		for (int i = 0; i < 200 && Object.FindObjectsOfType<MainChar>().Length == 0; i++) Engine.Frame();
		MainChar[] chars = Object.FindObjectsOfType<MainChar>().OrderBy(c => c.name).ToArray();
		Assert.Equal(new[] { "Char1", "Char2" }, chars.Select(c => c.name));
		Assert.False(chars[0].canControl);
		// Controls stay off until realRealStart runs, and here it is called directly instead of
		// waiting for it.
		GameMaster.caller.Call("realRealStart");
		Assert.True(chars[0].canControl && chars[1].canControl);
		Assert.True(chars[0].transform.position.x < 0 && chars[1].transform.position.x > 0);
		Assert.True(chars[0].looksStraight);
		Assert.False(chars[1].looksStraight);
		Host.Do("wait 120");
		Assert.True(Host.Shown("fight") && Host.Shown("hud") && Host.Shown("hud2"));
	}

	[Fact]
	public void TheStickWalksOWaitsForALandingToJumpAgainAndContactsSortByNormal()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		MainChar c = Host.Char(1);
		Host.Do("hit Char1 ground 0 1");
		Assert.True(c.onGround);
		float x = c.transform.position.x;
		Host.Do("axis 1 LX 1", "wait 10", "axis 1 LX 0");
		Assert.True(c.transform.position.x > x + 10);
		Host.Do("press 1 O", "wait 10");
		Assert.False(c.onGround);
		Assert.True(c.vY > 0);
		Assert.Equal(1, Host.Count("audio: Jump"));
		// Landing while O is still held makes the second jump, so the Jump sound is counted twice.
		Host.Do("hit Char1 ground 0 1", "wait 2", "release 1 O");
		Assert.Equal(2, Host.Count("audio: Jump"));
		Host.Do("hit Char1 ground 0 1");
		c.vX = 5;
		// A contact whose normal points sideways (-1, 0) stops the horizontal speed; one pointing
		// down, from Cube_Top, stops the vertical speed.
		Host.Do("hit Char1 ground -1 0");
		Assert.Equal(0f, c.vX);
		c.vY = 5;
		Host.Do("hit Char1 Cube_Top 0 -1");
		Assert.Equal(0f, c.vY);
		Assert.True(c.onGround);
	}

	[Fact]
	public void HoldingUChargesAndReleasingDashesAlongTheHatUntilAContact()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		MainChar c = Host.Char(1);
		Host.Do("hit Char1 ground 0 1");
		c.vX = 10;
		Host.Do("press 1 U", "wait 20");
		Assert.True(c.dashing);
		Assert.True(((Transform)Field(c, "focusRing")).gameObject.activeSelf);
		Assert.True(c.vX < 2);
		Assert.InRange(c.focusLevel, 0.3f, 0.99f);
		Host.Do("release 1 U", "wait 2");
		Assert.False(((Transform)Field(c, "focusRing")).gameObject.activeSelf);
		// For example, a focus level of 0.5 gives a speed of 35, so the upward speed right after
		// release is 31.5, with no sideways speed.
		float speed = 10 + 50 * c.focusLevel;
		Assert.Equal(0.9f * speed, c.vY, 2);
		Assert.Equal(0f, c.vX, 3);
		Host.Do("wait 3");
		Assert.True(c.vY < 0.9f * speed * 0.9f);
		Host.Do("hit Char1 ground 0 1");
		Assert.True(c.dashing);
		// A contact on the body does not end the dash, but one on the legs does; canDash then
		// stays false for three frames and returns on the fourth, while the camera shakes and is
		// back at 0 after six.
		Host.Do("hit Char1/legs ground 0 1");
		Assert.False(c.dashing);
		Assert.False((bool)Field(c, "canDash"));
		Transform cam = GameObject.Find("GameplayCam").transform;
		Host.Do("wait 1");
		Assert.NotEqual(0f, cam.localPosition.y);
		Host.Do("wait 2");
		Assert.False((bool)Field(c, "canDash"));
		Host.Do("wait 1");
		Assert.True((bool)Field(c, "canDash"));
		Host.Do("wait 2");
		Assert.Equal(0f, cam.localPosition.y);
	}
}
