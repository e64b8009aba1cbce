// Stand-in for the Ouya pads (a device): each pad's buttons and sticks are engine inputs named "P01/O",
// "P02/LX", ..., which the host sets.
using UnityEngine;

public enum OuyaButton { O, U, Y, A, LB, RB, START, SYSTEM }
public enum OuyaPlayer { P01 = 1, P02, P03, P04 }
public enum OuyaAxis { LX, LY }

public static class OuyaInput
{
	public static bool GetButton(OuyaButton button, OuyaPlayer player) { return Input.GetButton(player + "/" + button); }
	public static bool GetButtonDown(OuyaButton button, OuyaPlayer player) { return Input.GetButtonDown(player + "/" + button); }
	public static float GetAxis(OuyaAxis axis, OuyaPlayer player) { return Input.GetAxis(player + "/" + axis); }
}
