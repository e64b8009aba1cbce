using UnityEngine;

/// <summary>
/// A named value carried by an object.
/// </summary>
public class Proxy : MonoBehaviour {
	
	public string proxyName;
	
	public static Proxy getProxy(GameObject go, string name) {
		foreach(Proxy proxy in go.GetComponents<Proxy>()) {
			if(proxy.proxyName == name) {
				return proxy;
			}
		}
		return null;
	}
}
