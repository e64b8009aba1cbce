// Stand-in for the "UI" scene file: every page and item the game's scripts name, the join slots of the duel's two players, the
// controller pages' command lists, the pause menu, the class reactions, the shop and the stats object.
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public static partial class SceneFiles
{
	static Page MakePage(string name, Transform parent = null, Type type = null, string group = "")
	{
		Page page = (Page)Make(name, parent, type ?? typeof(Page)).GetComponent<Page>();
		page.group = group;
		return page;
	}

	/// <summary>A ControllerPage read by a ControllerInterface from pad myPlayer (0: every pad), with its commands.</summary>
	static ControllerPage Controls(GameObject go, int layer, int myPlayer, InputType navigation, params (InputType trigger, string function)[] commands)
	{
		go.AddComponent<MultiPlayerInterface>().myPlayer = myPlayer;
		ControllerPage page = go.AddComponent<ControllerPage>();
		go.AddComponent<ControllerInterface>();
		page.selectionLayer = layer;
		Set(page, "navigation", navigation);
		var triggers = new List<InputType>();
		var functions = new List<string>();
		foreach (var c in commands) { triggers.Add(c.trigger); functions.Add(c.function); }
		Set(page, "commandTriggers", triggers);
		Set(page, "commandFunctions", functions);
		return page;
	}

	static T Reaction<T>(GameObject go, ReactionTrigger trigger) where T : UIReaction
	{
		T reaction = go.AddComponent<T>();
		reaction.trigger = trigger;
		return reaction;
	}

	static void UIScene()
	{
		Make("UICam", null, typeof(Camera), typeof(tk2dCamera), typeof(UI));
		Transition transition = (Transition)MakePage("Transition", null, typeof(Transition));
		Timeline transit = Blank(transition.gameObject, 40);
		transit.instructions[20] = new Instruction("event", "transit");
		MakePage("DarkBG");

		Page splash = MakePage("sc_splash");
		for (int pad = 1; pad <= 2; pad++)
		{
			GameObject slot = Make("join" + pad, splash.transform, -300 + 200 * pad, 0, typeof(UI));
			Controls(slot, pad, pad, InputType.None, (InputType.Confirm, "addPlayer"), (InputType.Cancel, "removePlayer"));
			ProxyInt num = slot.AddComponent<ProxyInt>();
			num.proxyName = "playerNum";
			num.value = pad;
		}
		Page pressStart = MakePage("pressStart", splash.transform);
		Controls(pressStart.gameObject, 5, 0, InputType.None, (InputType.Start, "BeginGameFromMainScreen"));
		Blank(pressStart.gameObject, 30, ("blink", 0));
		Reaction<ReactionTimeline>(pressStart.gameObject, ReactionTrigger.Show).label = "blink";

		Page tuto = MakePage("sc_tuto");
		Controls(tuto.gameObject, -1, 0, InputType.None, (InputType.Confirm, "hideTuto"));
		Reaction<ReactionActivateTotos>(tuto.gameObject, ReactionTrigger.Show);

		Page pause = MakePage("sc_pause");
		ReactionTranslate slide = Reaction<ReactionTranslate>(pause.gameObject, ReactionTrigger.Show);
		slide.positionBegin = new Vector3(0, -400, 0);
		slide.time = 0.3f;
		ControllerPage pauseMenu = Controls(pause.gameObject, 0, 0, InputType.Vertical, (InputType.Confirm, "activateSelected"), (InputType.Cancel, "resume"));
		Make("pauseTitle", pause.transform, 0, 120, typeof(UI), typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>().text = "PAUSE";
		string[] entries = { "resume", "restart", "quitGameplay" };
		for (int i = 0; i < entries.Length; i++)
		{
			Button button = Make(entries[i], pause.transform, 0, 40 - 40 * i, typeof(Button)).GetComponent<Button>();
			button.UI_Class = "menuButton";
			Reaction<ReactionFunction>(button.gameObject, ReactionTrigger.Select).function = entries[i];
			if (i == 0) pauseMenu.defaultButton = button;
		}

		GameObject classes = Make("ClassReactions", null, typeof(ClassReactions));
		GameObject menuButton = Make("menuButton", classes.transform);
		Reaction<ReactionScale>(menuButton, ReactionTrigger.Highlight).scale = new Vector2(1.2f, 1.2f);
		Reaction<ReactionScale>(menuButton, ReactionTrigger.Unhighlight).scale = Vector2.one;
		foreach (ReactionScale scale in menuButton.GetComponents<ReactionScale>()) { scale.time = 0.2f; scale.ease = EaseType.EaseOutQuad; }

		Page hud = MakePage("hud", null, null, "hud");
		for (int p = 1; p <= 2; p++)
		{
			GameObject points = Make("pointsChar" + p, hud.transform, p == 1 ? -500 : 500, 300, typeof(UI), typeof(PucksCollection));
			for (int i = 0; i < 5; i++) Make("puck" + i, points.transform, 30 * i, 0, typeof(tk2dSprite), typeof(Renderer));
		}
		Make("ranker", hud.transform, typeof(UI), typeof(GameRanker));
		for (int p = 1; p <= 4; p++)
		{
			GameObject avatar = Make("ingameRanking" + p, hud.transform, typeof(UI), typeof(tk2dSprite), typeof(Renderer));
			avatar.transform.localScale = new Vector3(50, 50, 1);
			Make("ranking", avatar.transform, typeof(tk2dSprite));
		}
		Make("timeline", hud.transform, typeof(UI), typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(4, 12);
		Page hud2 = MakePage("hud2", null, null, "hud");
		Make("rewardStar", hud2.transform, typeof(Puppet), typeof(tk2dSprite), typeof(RewardStar));

		Page fight = MakePage("fight");
		ReactionRotation spin = Reaction<ReactionRotation>(fight.gameObject, ReactionTrigger.Show);
		spin.rotationStart = -30;
		spin.time = 0.4f;

		Page debrief = MakePage("sc_debrief");
		Blank(debrief.gameObject, 70, ("show", 0));
		Make("wins1_symb", debrief.transform, typeof(UI), typeof(tk2dSprite));
		Page debrief2 = MakePage("sc_debrief2");
		Controls(debrief2.gameObject, 6, 0, InputType.None, (InputType.Confirm, "endDebrief"));
		foreach (string result in new[] { "player1Win", "player2Lose", "player2Win", "player1Lose" }) MakePage(result);

		ShopScene();
	}
}
