// Stand-in for the "level1" scene file and the prefabs the game loads: the level's named objects, the
// character with every child, component and collider layer the scripts look up, and the impact effect.
using UnityEngine;

public static partial class SceneFiles
{
	static Collider Solid(GameObject go, string layer)
	{
		go.layer = LayerMask.NameToLayer(layer);
		return go.AddComponent<Collider>();
	}

	static void Level1()
	{
		Make("Initializer", null, typeof(Initializer));
		Make("GameplayCam", null, typeof(Shaker));
		Make("cam", null, typeof(Camera));
		Solid(Make("Cube_Top", null, 0, 360), "levelCollision");
		Solid(Make("ground", null, 0, -300), "levelCollision");
		GameObject platform = Make("platform", null, 0, -100);
		Collider solid = Solid(platform, "levelCollision");
		GameObject zone = Make("zone", platform.transform, typeof(OneWayPlatform));
		zone.AddComponent<Collider>();
		Set(zone.GetComponent<OneWayPlatform>(), "monitoredCollider", solid);
		Solid(Make("collectible", null, 0, 100, typeof(BasicCollectible)), "collectibleCollision");
	}

	static ColliderContainer Container(GameObject go, string layer, MainChar mediator, bool receiveSignal)
	{
		Solid(go, layer);
		ColliderContainer container = go.AddComponent<ColliderContainer>();
		container.mediator = mediator;
		Set(container, "receiveSignal", receiveSignal);
		return container;
	}

	static GameObject MainCharPrefab()
	{
		GameObject root = Make("MainChar", null, typeof(tk2dSprite), typeof(Renderer), typeof(tk2dSpriteAnimator), typeof(Rigidbody),
			typeof(MultiPlayerInterface), typeof(BlinkingFlashInvisible), typeof(ColorUnifier), typeof(MainChar));
		MainChar mainChar = root.GetComponent<MainChar>();
		mainChar.fonts = new[] { new tk2dFontData { name = "font1" }, new tk2dFontData { name = "font2" } };
		mainChar.phys = new PhysicMaterial();
		Solid(root, "Default");
		Make("shadow", root.transform, 0, -40, typeof(tk2dSprite), typeof(Renderer));
		GameObject ring = Make("focusRing", root.transform, typeof(ColorUnifier));
		for (int i = 1; i <= 3; i++) Make("aiguille" + i, ring.transform, typeof(tk2dSprite));
		Make("armLeft", root.transform, -10, 0, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		Make("armRight", root.transform, 10, 0, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		Solid(Make("legs", root.transform, 0, -20, typeof(tk2dSprite), typeof(Renderer), typeof(tk2dSpriteAnimator)), "Default");
		GameObject head = Make("Head", root.transform, 0, 25, typeof(tk2dSprite), typeof(Renderer), typeof(tk2dSpriteAnimator), typeof(Rigidbody), typeof(HingeJoint));
		Container(head, "weakCollision", mainChar, false);
		GameObject hat = Make("hat", head.transform, 0, 15, typeof(tk2dSprite), typeof(Renderer), typeof(tk2dSpriteAnimator), typeof(Rigidbody), typeof(HingeJoint), typeof(FixedJoint));
		Solid(hat, "Default");
		Container(Make("attacker", hat.transform, 0, 5), "attackCollision", mainChar, true);
		Solid(Make("dashDetector", hat.transform), "Default");
		Container(Make("collectorCollision", root.transform), "collectorCollision", mainChar, true);
		return root;
	}

	static GameObject SmackPrefab()
	{
		return Make("smack", null, typeof(tk2dSprite), typeof(Renderer), typeof(tk2dSpriteAnimator), typeof(Smack));
	}
}
