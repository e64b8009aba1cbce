using UnityEngine;

/// <summary>
/// A strip of the missions page holding one slot.
/// </summary>
public class MissionStripe : MonoBehaviour {
	public MissionSlot slot;
}
