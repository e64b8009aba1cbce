using UnityEngine;

/// <summary>
/// Shows as many of its child pucks as val says.
/// </summary>
public class PucksCollection : MonoBehaviour {
	
	int _val;
	
	public int val {
		get {
			return _val;
		}
		set {
			_val = value;
			int i = transform.childCount;
			while(i-->0) {
				transform.GetChild(i).gameObject.SetActive(i < value);
			}
		}
	}
}
