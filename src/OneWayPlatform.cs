/*
 * Turns off collisions between the assigned collider and whatever enters this object's trigger,
 * and turns them back on when it leaves.
 */
using UnityEngine;

public class OneWayPlatform : MonoBehaviour
{
    [SerializeField]
    private Collider monitoredCollider;

    private void OnTriggerEnter(Collider collider)
    {
        Physics.IgnoreCollision(monitoredCollider, collider);
    }

    private void OnTriggerExit(Collider collider)
    {
        // Without this, an object that has passed through would keep falling through the platform
        // for good.
        Physics.IgnoreCollision(monitoredCollider, collider, ignore: false);
    }
}
