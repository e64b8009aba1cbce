/*
 * Hands out a deactivated instance of a Resources prefab when one is found, and otherwise loads
 * and instantiates a new one and adds it to that path's list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of a resource: an inactive one is free.
/// </summary>
public static class Pooled {
	
	static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();
	
	public static GameObject instantiate(string resource) {
		if(!pools.ContainsKey(resource)) {
			pools.Add(resource, new List<GameObject>());
		}
		List<GameObject> pool = pools[resource];
		// Destroyed objects compare false, so they are dropped and never reused.
		pool.RemoveAll(go => !go);
		foreach(GameObject go in pool) {
			if(!go.activeSelf) {
				go.SetActive(true);
				return go;
			}
		}
		GameObject made = (GameObject)Object.Instantiate(Resources.Load(resource));
		pool.Add(made);
		return made;
	}
}
