using UnityEngine;

/// <summary>
/// Shakes its object up and down and tilts it, fading out over the duration, then settles back.
/// </summary>
[RequireComponent(typeof(Puppet))]
public class Shaker : MonoBehaviour {
	
	Vector3 rest;
	int duration, period, tick;
	float angle, strength, decay;
	
	void Awake() {
		rest = transform.localPosition;
	}
	
	/// <summary>
	/// The sign flips every period ticks, and the swing is multiplied by decay at each flip.
	/// </summary>
	public void shock(int duration, float angle, float strength, int period, float decay) {
		this.duration = duration;
		this.angle = angle;
		this.strength = strength;
		this.period = Mathf.Max(period, 1);
		this.decay = decay;
		tick = 0;
		GetComponent<Puppet>().SetUpdate(shake, "shake");
	}
	
	void shake() {
		if(++tick >= duration) {
			transform.localPosition = rest;
			transform.localRotation = Quaternion.identity;
			GetComponent<Puppet>().SetUpdate(null, "shake");
			return;
		}
		int flips = tick / period;
		float swing = (flips % 2 == 0 ? 1 : -1) * Mathf.Pow(decay, flips) * (1 - (float)tick / duration);
		transform.localPosition = rest + new Vector3(0, strength * swing, 0);
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle * swing));
	}
}
