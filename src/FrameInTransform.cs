using UnityEngine;

/// <summary>
/// One keyframe of a named child: each value that is not null is set.
/// </summary>
public class FrameInTransform {
	
	string name;
	Vector3? position, rotation, scale;
	Color? color;
	
	public FrameInTransform(string name, Vector3? position, Vector3? rotation, Vector3? scale, Color? color) {
		this.name = name;
		this.position = position;
		this.rotation = rotation;
		this.scale = scale;
		this.color = color;
	}
	
	public void apply(Transform root) {
		Transform child = root.FindChild(name);
		if(position != null) {
			child.localPosition = position.Value;
		}
		if(rotation != null) {
			child.localRotation = Quaternion.Euler(rotation.Value);
		}
		if(scale != null) {
			child.localScale = scale.Value;
		}
		if(color != null) {
			child.GetComponent<tk2dSprite>().color = color.Value;
		}
	}
}
