using UnityEngine;

/// <summary>
/// Base of the particle effects; they are placed through the gameplay camera.
/// </summary>
public class BaseParticle : MonoBehaviour {
	public static Camera particleCam;
}
