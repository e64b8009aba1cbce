/*
 * Empty component on the stats object; GameStats keeps a reference to it as sessionStats.
 */
using UnityEngine;

public class SessionStats : MonoBehaviour {
}
