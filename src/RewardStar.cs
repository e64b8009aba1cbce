/*
 * Animates a reward star through its Puppet. show pops it up 200 units and grows it from zero
 * scale while its spin slows, and gotoTarget spins it faster and then, after a wait, flies it
 * toward a target while shrinking it. Awake must run before either call, because both need the
 * sprite and Puppet on the same object.
 */
using UnityEngine;

public class RewardStar : MonoBehaviour {

	Puppet pup;
	tk2dSprite spr;

	/// <summary>
	/// Z rotation applied per update; HOTween tweens it by its name "vR".
	/// </summary>
	public float vR;

	void Awake(){
		spr = GetComponent<tk2dSprite>();
		pup = GetComponent<Puppet>();
	}

	public void show(){
		vR = 5;
		spr.scale = new Vector3( 0, 0, 1 );

		Vector3 moveTo = transform.position;
		moveTo.y += 200;
		moveTo.z -= 50;
		pup.Tween( transform, 1, new Holoville.HOTween.TweenParms().Prop( "position", moveTo ).Ease( Holoville.HOTween.EaseType.EaseOutQuad ), "getOut" );
		pup.Tween( spr, 1, new Holoville.HOTween.TweenParms().Prop( "scale", Vector3.one ), "getOut2" );
		pup.SetUpdate( spinningUpdate, "update");
		// Eases the spin from 5 down toward 0.2 over 2.
		pup.Tween( this, 2, new Holoville.HOTween.TweenParms().Prop( "vR", 0.2f ).Ease( Holoville.HOTween.EaseType.EaseOutQuad ), "rotSpeed" );
		
	}

	void spinningUpdate(){
		transform.Rotate( new Vector3( 0, 0, vR ) );
		// Decays 0.2% per update on top of the running tween.
		vR *= 0.998f;   
	}

	public void gotoTarget( Vector3 target ){

		pup.Tween( this, 3, new Holoville.HOTween.TweenParms().Prop( "vR", 12 ).Ease( Holoville.HOTween.EaseType.EaseOutQuad ), "rotSpeed" );
		// The target travels in an object array and is read back as obj[0] in gotoTarget2.
		pup.WaitToDo( gotoTarget2, 100, "wait", new object[]{ target } );
	}

	void gotoTarget2( object[] obj ){
		pup.Tween( transform, 1, new Holoville.HOTween.TweenParms().Prop( "position", obj[0] ).Ease( Holoville.HOTween.EaseType.EaseInBack ), "getOut" );
		pup.Tween( spr, 1, new Holoville.HOTween.TweenParms().Prop( "scale", new Vector3(0.1f,0.1f,1) ).Ease( Holoville.HOTween.EaseType.EaseOutQuint ), "getOut2" );
	}
}
