/*
 * Base entity that moves its transform by vX and vY on each Puppet update, switches renderers on
 * and off for itself and its direct children, and trades collision messages. init must run before
 * anything else: it caches the Puppet and transform and registers update as the Puppet's
 * mainUpdate callback. A reported contact is forwarded to the other object as a message named
 * after the layer. Attack and weak hits then get one reply of the opposite kind, marked answering,
 * so the reply is never answered again.
 */
using UnityEngine;

[RequireComponent(typeof(Puppet))]
public class BasicSimpleEntity : MonoBehaviour, ICollidable {
	
	[HideInInspector] public float vX;
	[HideInInspector] public float vY;
	[HideInInspector] protected Puppet pup;
	
	protected Transform myTrans;
	
	private bool _visible = true;
	
	protected string colIdentity = "basic";
	
	public virtual void init() {
		pup = GetComponent<Puppet>();
		pup.SetUpdate(update, "mainUpdate");
		myTrans = transform;
	}
	
	public virtual void update() {
		// Translating relative to the parent moves the entity along the parent's axes, or along
		// world axes when there is no parent.
		myTrans.Translate(new Vector3(vX, vY, 0), myTrans.parent);
	}
	
	public bool visible {
		get {
			return _visible;
		}
		// Renderers are touched only when the value actually changes. Only direct children are
		// walked, from last to first, and deeper descendants keep their state.
		set {
			Transform child = null;
			int i = transform.childCount;
			if(value == true) {
				if(_visible == false) {
					if(renderer != null) {
						renderer.enabled = value;
					}
					while(i-->0) {
						child = transform.GetChild(i);
						if(child.renderer) {
							child.renderer.enabled = value;
						}
					}
				}
			} else {
				if(_visible == true) {
					if(renderer != null) {
						renderer.enabled = value;
					}
					while(i-->0) {
						child = transform.GetChild(i);
						if(child.renderer) {
							child.renderer.enabled = value;
						}
					}
				}
			}
			_visible = value;
		}
	}
	
	/// <summary>
	/// type is the other object's layer name, so it doubles as the name of the receiving method,
	/// such as attackCollision.
	/// </summary>
	public void enterCollision(GameObject other, string type, Bounds bounds) {
		other.SendMessage(type, new CollisionInfo(this, colIdentity, false), SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void attackCollision(CollisionInfo inf) {
		if(!inf.answering) {
			inf.toucher.SendMessage("weakCollision", new CollisionInfo(this, colIdentity, true), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected virtual void weakCollision(CollisionInfo inf) {
		if(!inf.answering) {
			inf.toucher.SendMessage("attackCollision", new CollisionInfo(this, colIdentity, true), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	bool _looksStraight = true;
	public virtual bool looksStraight {
		get {
			return _looksStraight;
		}
		set {
			// The hooks fire only on a change, so setting the same value twice calls nothing the
			// second time.
			if(value != _looksStraight) {
				_looksStraight = value;
				if(value) {
					onLookStraight();
				} else {
					onLookStraightNot();
				}
			}
		}
	}
	
	protected virtual void onLookStraightNot() {
	}
	
	protected virtual void onLookStraight() {
	}
	
	/// <summary>
	/// Returns the first collider on this object or its children whose layer has the given name, or
	/// null. An unknown layer name gives -1, which matches no collider.
	/// </summary>
	public Collider getCollider(string type) {
		Collider[] cols =  GetComponentsInChildren<Collider>();
		int i = LayerMask.NameToLayer(type);
		foreach(Collider col in cols) {
			if(col.gameObject.layer == i) {
				return col;
			}
		}
		return null;
	}
	
}
