using UnityEngine;

/// <summary>
/// Impact effect: plays once, then frees itself for the pool.
/// </summary>
public class Smack : MonoBehaviour {
	
	public void init2() {
		GetComponent<tk2dSpriteAnimator>().Play("smack");
		PuppetMaster.WaitToDo(free, 30);
	}
	
	void free() {
		gameObject.SetActive(false);
	}
}
