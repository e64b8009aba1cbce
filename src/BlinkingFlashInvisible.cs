using UnityEngine;

/// <summary>
/// Blinks the renderers under its object: hidden and shown in turn every period ticks for the
/// duration, then shown.
/// </summary>
[RequireComponent(typeof(Puppet))]
public class BlinkingFlashInvisible : MonoBehaviour {
	
	int left, period;
	
	public void Blink(int duration, int period) {
		left = duration;
		this.period = Mathf.Max(period, 1);
		GetComponent<Puppet>().SetUpdate(blink, "blink");
	}
	
	void blink() {
		left--;
		bool visible = left <= 0 || (left / period) % 2 == 1;
		foreach(Renderer r in GetComponentsInChildren<Renderer>()) {
			r.enabled = visible;
		}
		if(left <= 0) {
			GetComponent<Puppet>().SetUpdate(null, "blink");
		}
	}
}
