using UnityEngine;

/// <summary>
/// Receives the touches that a ColliderContainer reports for it.
/// </summary>
public interface ICollidable {
	void enterCollision(GameObject other, string type, Bounds bounds);
}
