// Stand-in for the "boot" scene file: the object with StubScript and the camera it destroys.
using UnityEngine;

public static partial class SceneFiles
{
	static void Boot()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		new GameObject("Stub").AddComponent<StubScript>().cam = cam;
	}
}
