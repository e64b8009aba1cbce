// Small working replacement of the HOTween tween library: a Tweener moves each named field or property of
// its target from its value at the first step to the given value, along the ease curve, one step a frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInCubic, EaseOutCubic, EaseOutQuint, EaseInOutQuart, EaseOutCirc, EaseInBack }

	public enum CallbackType { OnComplete }

	public class TweenEvent
	{
		public object[] parms;
	}

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal Action onComplete, onUpdate;

		public TweenParms Prop(string name, object endValue) { props.Add(new KeyValuePair<string, object>(name, endValue)); return this; }
		public TweenParms Ease(EaseType ease) { this.ease = ease; return this; }
		public TweenParms OnComplete(Action callback) { onComplete = callback; return this; }
		public TweenParms OnUpdate(Action callback) { onUpdate = callback; return this; }
	}

	public class Tweener
	{
		bool killed, isComplete;
		object target;
		float duration, elapsed;
		TweenParms parms;
		object[] starts;
		Action<TweenEvent> completeCallback;
		object[] completeParms;

		public Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		/// <summary>Stops the tween where it is, without completing it.</summary>
		public void Kill() { killed = true; }

		/// <summary>
		/// The CallbackType argument is ignored in this stub, so the callback always runs at
		/// completion, unlike HOTween, which registers it for the type given.
		/// </summary>
		public void ApplyCallback(CallbackType type, Action<TweenEvent> callback, params object[] parms)
		{
			completeCallback = callback;
			completeParms = parms;
		}

		/// <summary>Advances by dt seconds; true once the tween is over (completed or killed).</summary>
		public bool Update(float dt)
		{
			if (killed || isComplete) return true;
			if (starts == null)
			{
				starts = new object[parms.props.Count];
				for (int i = 0; i < starts.Length; i++) starts[i] = Get(parms.props[i].Key);
			}
			elapsed += dt;
			float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
			float e = Ease(parms.ease, t);
			for (int i = 0; i < starts.Length; i++)
				Set(parms.props[i].Key, Lerp(starts[i], parms.props[i].Value, e));
			if (parms.onUpdate != null) parms.onUpdate();
			if (t < 1) return false;
			isComplete = true;
			if (parms.onComplete != null) parms.onComplete();
			if (completeCallback != null) completeCallback(new TweenEvent { parms = completeParms });
			return true;
		}

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		object Get(string name)
		{
			PropertyInfo p = target.GetType().GetProperty(name, Members);
			return p != null ? p.GetValue(target) : target.GetType().GetField(name, Members).GetValue(target);
		}

		void Set(string name, object value)
		{
			PropertyInfo p = target.GetType().GetProperty(name, Members);
			if (p != null) p.SetValue(target, value);
			else target.GetType().GetField(name, Members).SetValue(target, value);
		}

		static object Lerp(object a, object b, float t)
		{
			if (a is float) return (float)a + (Convert.ToSingle(b) - (float)a) * t;
			if (a is Quaternion) return Quaternion.Lerp((Quaternion)a, (Quaternion)b, t);
			if (a is Color)
			{
				Color x = (Color)a, y = (Color)b;
				return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
			}
			// In this stub, any value that is not a float, Quaternion or Color is cast to Vector3
			// (Vector2 is widened first), so an int property throws, unlike HOTween, which tweens
			// ints and other types through its plugins.
			Vector3 from = a is Vector2 ? (Vector3)(Vector2)a : (Vector3)a;
			Vector3 to = b is Vector2 ? (Vector3)(Vector2)b : (Vector3)b;
			Vector3 v = from + (to - from) * t;
			return a is Vector2 ? (object)(Vector2)v : v;
		}

		static float Ease(EaseType ease, float t)
		{
			float u = 1 - t;
			switch (ease)
			{
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseOutQuad: return 1 - u * u;
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: return 1 - u * u * u;
				case EaseType.EaseOutQuint: return 1 - u * u * u * u * u;
				case EaseType.EaseInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * u * u * u * u;
				case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - u * u);
				case EaseType.EaseInBack: return t * t * (2.70158f * t - 1.70158f);
				default: return t;
			}
		}
	}

	/// <summary>Tweens made here are stepped every frame by a hidden object kept across loads.</summary>
	public class HOTween : MonoBehaviour
	{
		static List<Tweener> running = new List<Tweener>();
		static HOTween runner;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (!runner)
			{
				GameObject go = new GameObject("HOTween");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<HOTween>();
			}
			Tweener tween = new Tweener(target, duration, parms);
			running.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach (Tweener tween in running.ToArray())
				if (tween.Update(Time.deltaTime)) running.Remove(tween);
		}
	}
}
