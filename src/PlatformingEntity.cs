using UnityEngine;

/// <summary>
/// A body that walks, jumps and falls: gravity pulls it while physics affect it and it is airborne;
/// contacts are sorted by their normal into landing, wall and ceiling.
/// </summary>
public class PlatformingEntity : BasicEntity {
	
	/// <summary>
	/// Units per second, applied each tick as globalGravity * deltaTime.
	/// </summary>
	public float globalGravity = -30f;
	public float cSpeed = 0.5f;
	public float jumpSpeed = 12f;
	public int numJumps = 1;
	
	[System.NonSerialized] public bool onGround;
	[System.NonSerialized] public bool physicsAffected = true;
	protected int curNumJumps;
	
	public override void update() {
		forceY = (physicsAffected && !onGround) ? globalGravity * Time.deltaTime : 0;
		base.update();
	}
	
	/// <summary>
	/// Pushes the walking speed by the stick and returns the new vX.
	/// </summary>
	protected new virtual float goSpeed(float speed) {
		vX += speed * cSpeed;
		return vX;
	}
	
	/// <summary>
	/// Jumps once until the next landing.
	/// </summary>
	public virtual void jump() {
		if(curNumJumps < numJumps) {
			curNumJumps++;
			beginJump();
		}
	}
	
	protected virtual void beginJump() {
		forceUnground();
		vY = jumpSpeed;
	}
	
	public void forceUnground() {
		onGround = false;
	}
	
	protected virtual void OnCollisionEnter(Collision collisionInfo) {
		foreach(ContactPoint contact in collisionInfo.contacts) {
			if(contact.normal.y > 0.5f) {
				onLand(collisionInfo, contact.normal);
			} else if(contact.normal.y < -0.5f) {
				onCeiling(collisionInfo, contact.normal);
			} else {
				onWall(collisionInfo, contact.normal);
			}
		}
	}
	
	protected virtual void onLand(Collision collisionInfo, Vector3 normal) {
		onGround = true;
		curNumJumps = 0;
		if(vY < 0) {
			vY = 0;
		}
	}
	
	/// <summary>
	/// Stops the motion into the wall.
	/// </summary>
	protected virtual void onWall(Collision collisionInfo, Vector3 normal) {
		if(vX * normal.x < 0) {
			vX = 0;
		}
	}
	
	protected virtual void onCeiling(Collision collisionInfo, Vector3 normal) {
		if(vY > 0) {
			vY = 0;
		}
	}
}
