/*
 * Relays trigger entries from a collider to an ICollidable mediator, passing the other object's
 * layer name as the collision type. Only containers with receiveSignal set report anything. When
 * the other collider is itself a container, the report names that container's mediator instead.
 */
using UnityEngine;

public class ColliderContainer : MonoBehaviour {
	public MonoBehaviour mediator;
	ICollidable _mediator;
	
	[SerializeField] private bool receiveSignal;
	
	void Awake() {
		// The cast throws if the assigned behaviour does not implement ICollidable.
		_mediator = (ICollidable)mediator;
	}
	
	public void setMediator(ICollidable mediator) {
		_mediator = mediator;
		this.mediator = (MonoBehaviour)mediator;
	}
	
	void OnTriggerEnter (Collider other) {
		if(receiveSignal) {
			ColliderContainer cont = other.GetComponent<ColliderContainer>();
			if(cont == null) {
				_mediator.enterCollision(other.gameObject, LayerMask.LayerToName(other.gameObject.layer), other.bounds);
			} else {
				// Contacts between two containers that share one mediator are skipped.
				if(cont.mediator != mediator) {
					_mediator.enterCollision(cont.mediator.gameObject, LayerMask.LayerToName(other.gameObject.layer), other.bounds);
				}
			}
		}
	}
}
