/*
 * Base for pickups: a collectible hit makes it collect the toucher, then reply once with
 * collectorCollision, unless the hit was itself a reply.
 */
using UnityEngine;

public class BasicCollectible : MonoBehaviour {
	
	string colIdentity = "basicCollectible";
	
	protected virtual void collectibleCollision(CollisionInfo inf) {
		collect(inf.toucher);
		if(!inf.answering) {
			inf.toucher.SendMessage("collectorCollision", new CollisionInfo(this, colIdentity, true), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected virtual void collect(MonoBehaviour toucher) {
		
	}
}
