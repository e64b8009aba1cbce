/*
 * Splash stub: after a wait of 140, it loads the UI scene, destroys its camera and starts Master
 * in stub mode.
 */
using UnityEngine;

public class StubScript : MonoBehaviour {
	
	public GameObject cam;
	
	public static int readiness = 0;
	
	void Start() {
		PuppetMaster.WaitToDo(start,140);
	}
	
	void start() {
		Application.LoadLevel("UI");
		Destroy(cam);
		Master.start(true);
	}
}
