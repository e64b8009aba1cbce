/*
 * Adds force and friction to the simple entity's per-update velocity each update. It then drives a
 * Rigidbody if one is present, or falls back to plain translation.
 */
using UnityEngine;

public class BasicEntity : BasicSimpleEntity {
	
	public static float basicGravity = -0.5f;
	
	protected float aX = 0.98f;
	protected float aY = 0.98f;
	
	protected float fX = 0.892f;
	protected float fY = 0.998f;
	
	[System.NonSerialized] public float forceX = 0;
	[System.NonSerialized] public float forceY = -0.5f;
	
	protected bool hasRigidBody;
	protected Rigidbody rig;
	
	public override void init() {
		rig = rigidbody;
		hasRigidBody = rig != null;
		base.init();
	}
	
	/// <summary>
	/// Force is added before friction: with forceY -0.5 and fY 0.998, a vY of 0 becomes -0.499
	/// after one update.
	/// </summary>
	public override void update() {
		vX += forceX;
		vY += forceY;
		
		vX *= fX;
		vY *= fY;
		
		if(hasRigidBody) {
			// Rigidbody velocity is in units per second, so the per-step values are scaled by 80;
			// for example, vX 0.1 becomes 8.
			rig.velocity = new Vector3(vX * 80, vY * 80);
		} else {
			base.update();
		}
	}
	
	protected virtual void goSpeed(float speed) {
		vX += aX * speed;
	}
}
