using UnityEngine;

/// <summary>
/// One colour for every sprite under its object; tweenable by name.
/// </summary>
public class ColorUnifier : MonoBehaviour {
	
	Color _color = Color.white;
	
	public Color color {
		get {
			return _color;
		}
		set {
			_color = value;
			foreach(tk2dSprite sprite in GetComponentsInChildren<tk2dSprite>()) {
				sprite.color = value;
			}
		}
	}
}
