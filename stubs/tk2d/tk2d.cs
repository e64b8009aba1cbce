// Stand-in for the 2D Toolkit sprite renderer: sprites, text meshes and animators keep the values the game
// sets; nothing is drawn. Sprite names map to ids through one table.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	static List<string> spriteNames = new List<string>();
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;
	public int spriteId;

	public int GetSpriteIdByName(string name)
	{
		if (!spriteNames.Contains(name)) spriteNames.Add(name);
		return spriteNames.IndexOf(name);
	}

	public void SetSprite(string name) { spriteId = GetSpriteIdByName(name); }
}

public class tk2dSlicedSprite : tk2dSprite
{
	public Vector2 dimensions;
}

public class tk2dClippedSprite : tk2dSprite
{
	public Vector2 clipTopRight = Vector2.one;
}

public class tk2dFontData : UnityEngine.Object { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public tk2dFontData font;
	public void Commit() { }
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip CurrentClip;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	public void Play(string name) { CurrentClip = new tk2dSpriteAnimationClip { name = name }; }
}

public class tk2dCamera : MonoBehaviour { }
