/*
 * Tests timelines and controller-page menus on objects built by hand, without booting the program.
 * Child places buttons and sprites at local coordinates under a parent. Set writes non-public
 * fields by reflection. QuitPage assembles a page whose Confirm should end the run through
 * Engine.quit. Each test first returns when Host.Outside reports true. It then advances time with
 * Engine.Frame and checks poses, selections or Engine.quit. Pages are sent "onShow" and given 11
 * frames before any input, since a page ignores input for ten ticks after it shows.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuRuleTests
{
	/// <summary>
	/// Creates the object, parents it, then sets localPosition, so x and y are relative to the
	/// parent, not the world.
	/// </summary>
	static GameObject Child(string name, Transform parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Looks the field up on the runtime type as a non-public instance field. If no such field is
	/// found, GetField returns null and the SetValue call throws NullReferenceException.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>A page on a layer whose Confirm calls FPI's quit, shown once it has started.</summary>
	static ControllerPage QuitPage(string name, int layer)
	{
		// Creates a ClassReactions object only when none named that way exists, so repeated
		// QuitPage calls in one test share a single one.
		if (GameObject.Find("ClassReactions") == null) new GameObject("ClassReactions").AddComponent<ClassReactions>();
		GameObject go = new GameObject(name);
		go.AddComponent<UI>();
		ControllerPage page = go.AddComponent<ControllerPage>();
		page.selectionLayer = layer;
		// The trigger list and the function list below are both one element long, pairing Confirm
		// with the command name "quit".
		Set(page, "commandTriggers", new List<InputType> { InputType.Confirm });
		Set(page, "commandFunctions", new List<string> { "quit" });
		return page;
	}

	[Fact]
	public void GeneratedTimelinesPlayTheirRowsAndEvents()
	{
		if (Host.Outside(this)) return;
		GameObject pts = new GameObject("pts");
		Child("inside", pts.transform, 0, 0).AddComponent<tk2dSprite>();
		timeline_ptsClip clip = pts.AddComponent<timeline_ptsClip>();
		int destroyedAt = -1;
		// The callback stores currentStep - 1 because the step counter has already moved past the
		// running step when its event fires. The second test shows this with an instruction at
		// step 5.
		clip.caller.Listen("destroy", () => destroyedAt = clip.currentStep - 1);
		clip.Play(0);
		// One frame after Play(0) applies step 0's pose: y = 6 and x scale 1.2771.
		Engine.Frame();
		Transform inside = pts.transform.FindChild("inside");
		Assert.Equal(6f, inside.localPosition.y);
		Assert.Equal(1.2771f, inside.localScale.x);
		// Fifty frames run well past step 41, where "destroy" fires. After that the clip is no
		// longer playing and the sprite's alpha is 0.
		for (int i = 0; i < 50; i++) Engine.Frame();
		Assert.Equal(41, destroyedAt);
		Assert.False(clip.playing);
		Assert.Equal(0f, inside.GetComponent<tk2dSprite>().color.a);

		GameObject fx = new GameObject("fx");
		Transform streak = Child("instance183", fx.transform, 0, 0).transform;
		streak.gameObject.AddComponent<tk2dSprite>();
		fx.AddComponent<timeline_dash_fx_timeline>().Play(0);
		Engine.Frame();
		// The dash streak jumps to x = 8.1 on its first step and is back at 0 five frames later.
		Assert.Equal(8.1f, streak.localPosition.x);
		for (int i = 0; i < 5; i++) Engine.Frame();
		Assert.Equal(Vector3.zero.x, streak.localPosition.x);
		Assert.Equal(1f, streak.localScale.y);
	}

	[Fact]
	public void LabelsAndStepsPlayStopAndRunTheirInstruction()
	{
		if (Host.Outside(this)) return;
		GameObject pts = new GameObject("pts");
		Child("inside", pts.transform, 0, 0).AddComponent<tk2dSprite>();
		Timeline timeline = pts.AddComponent<timeline_ptsClip>();
		int ranAt = -1;
		// The instruction is registered on step 5 and playback starts at 3. Three frames run steps
		// 3, 4 and 5, so ranAt ends at 5.
		timeline.setInstruction(5, () => ranAt = timeline.currentStep - 1);
		timeline.setLabel("settled", 10);
		Assert.True(timeline.hasLabel("settled"));
		Assert.False(timeline.hasLabel("missing"));
		timeline.Play(3);
		for (int i = 0; i < 3; i++) Engine.Frame();
		Assert.Equal(5, ranAt);
		// After Stop, a frame does not advance the timeline, so currentStep stays at 6.
		timeline.Stop();
		Engine.Frame();
		Assert.Equal(6, timeline.currentStep);
		// Stop with a label jumps to step 10 and applies its pose at once (y = 39), yet leaves the
		// timeline stopped.
		timeline.Stop("settled");
		Assert.Equal(39f, pts.transform.FindChild("inside").localPosition.y);
		Assert.False(timeline.playing);
		// Playing from the label runs step 10 on the next frame, leaving currentStep at 11.
		timeline.Play("settled");
		Engine.Frame();
		Assert.Equal(11, timeline.currentStep);
	}

	[Fact]
	public void SelectionTakesTheNearestButtonFarEnoughInTheDirectionAndNotTooFarAside()
	{
		if (Host.Outside(this)) return;
		ControllerPage page = QuitPage("menu", 1);
		Button from = Child("from", page.transform, 0, 0).AddComponent<Button>();
		// Offsets from "from" at the origin: tooClose at 15 right, far at 100, aside at (40, 35),
		// near at (60, 10), behind at -50. Pushing right picks near, not the closer aside, which
		// lies too far off the axis. From far, nothing lies to the right.
		foreach (var spot in new[] { ("tooClose", 15f, 0f), ("far", 100f, 0f), ("aside", 40f, 35f), ("near", 60f, 10f), ("behind", -50f, 0f) })
			Child(spot.Item1, page.transform, spot.Item2, spot.Item3).AddComponent<Button>();
		page.defaultButton = from;
		Engine.Frame();
		page.SendMessage("onShow");
		for (int i = 0; i < 11; i++) Engine.Frame();
		page.onInput(InputType.Horizontal, 1);
		Assert.Equal("near", page.selectedButton.name);
		page.onInput(InputType.Horizontal, 1);
		Assert.Equal("far", page.selectedButton.name);
		page.onInput(InputType.Horizontal, 1);
		Assert.Equal("far", page.selectedButton.name);
		// With behind unavailable, a left push from tooClose finds nothing it takes, because
		// "from" is only 15 away. The selection therefore stays put.
		page.transform.FindChild("behind").GetComponent<Button>().available = false;
		page.onInput(InputType.Horizontal, -1);
		Assert.Equal("near", page.selectedButton.name);
		page.onInput(InputType.Horizontal, -1);
		Assert.Equal("tooClose", page.selectedButton.name);
		page.onInput(InputType.Horizontal, -1);
		Assert.Equal("tooClose", page.selectedButton.name);
	}

	[Fact]
	public void APageIgnoresInputForTenTicksAfterItShowsAndTheStickStepsOncePerPush()
	{
		if (Host.Outside(this)) return;
		// Pad 2 opens the pause page, so the pushes below test the freshly shown page.
		Host.StartMatch();
		Host.Tap(2, "START");
		ControllerPage menu = UI.getItem("sc_pause").GetComponent<ControllerPage>();
		// A full push held through the first ticks after showing does not move the selection.
		Host.Do("axis 2 LY -1", "wait 8");
		Assert.Equal("resume", menu.selectedButton.name);
		// After release, a partial push of -0.4 does not step either.
		Host.Do("axis 2 LY 0", "wait 1", "axis 2 LY -0.4", "wait 2");
		Assert.Equal("resume", menu.selectedButton.name);
		// A full push held for ten ticks steps exactly once, not once per tick.
		Host.Do("axis 2 LY -1", "wait 10");
		Assert.Equal("restart", menu.selectedButton.name);
		// The opposite full push steps back after a single tick.
		Host.Do("axis 2 LY 1", "wait 1");
		Assert.Equal("resume", menu.selectedButton.name);
	}

	[Fact]
	public void PagesOnOneLayerExcludeEachOtherAndComeBackOnHide()
	{
		if (Host.Outside(this)) return;
		ControllerPage first = QuitPage("first", 1), second = QuitPage("second", 1), other = QuitPage("other", 2), all = QuitPage("all", -1);
		Engine.Frame();
		// first and second share layer 1, so showing second shuts out first, while other on layer
		// 2 stays active and can quit.
		foreach (ControllerPage page in new[] { first, other, second }) page.SendMessage("onShow");
		for (int i = 0; i < 11; i++) Engine.Frame();
		first.onInput(InputType.Confirm, 0);
		Assert.False(Engine.quit);
		other.onInput(InputType.Confirm, 0);
		Assert.True(Engine.quit);
		Engine.quit = false;
		// A page on layer -1 shuts out pages on every layer, including other.
		all.SendMessage("onShow");
		for (int i = 0; i < 11; i++) Engine.Frame();
		other.onInput(InputType.Confirm, 0);
		Assert.False(Engine.quit);
		// Hiding "all" and then second hands input back to first, which quits again.
		all.SendMessage("onHide");
		second.SendMessage("onHide");
		first.onInput(InputType.Confirm, 0);
		Assert.True(Engine.quit);
	}
}
