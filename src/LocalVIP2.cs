/*
 * Component whose Start does nothing; attaching it changes no behaviour.
 */
using UnityEngine;

public class LocalVIP2 : MonoBehaviour {
	void Start () {
	}
}
