/*
 * Starts a gameplay session as its scene loads, through GameMaster.init with no SessionStats.
 */
using UnityEngine;

public class Initializer : MonoBehaviour {
	void Awake() {
		GameMaster.init(this, null);
	}
}
