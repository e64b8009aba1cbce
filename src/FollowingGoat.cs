using UnityEngine;

/// <summary>
/// The goat that follows a character; the duel does not use it.
/// </summary>
public class FollowingGoat : MonoBehaviour {
}
