/*
 * Turns held controller state into one-shot page events. Each frame it samples the left stick and
 * four buttons, calls page.onInput only on the frame a reading changes, and then stores the
 * readings for the next frame. Input comes through the MultiPlayerInterface on the same GameObject
 * when there is one, and from Unity's Input otherwise.
 */
using UnityEngine;

public class ControllerInterface : MonoBehaviour {
	
	ControllerPage page;

	int lastHorizontalAxis;

	int lastVerticalAxis;

	bool lastStartBP;

	bool lastConfirmBP;

	bool lastCancelBP;

	bool lastYBP;

    MultiPlayerInterface mp;

	void Start(){
		page = GetComponent<ControllerPage>();
        mp = GetComponent<MultiPlayerInterface>();
	}
	
	
	void Update(){
		int horAxis;
		int verAxis;
		bool startBP;
		bool confirmBP;
		bool cancelBP;
		bool y = false;
		// With a MultiPlayerInterface, Start also accepts "SYSTEM" and Unity's own "Start" button;
		// without one, only "START" counts.
		if( mp != null ){
			// Rounding snaps the stick to -1, 0 or 1, so 0.6 counts as a push and 0.4 as rest.
			horAxis = Mathf.RoundToInt(mp.GetAxis( "LX" ));
			verAxis = Mathf.RoundToInt(mp.GetAxis( "LY" ));
			startBP = mp.GetButton( "SYSTEM" ) || mp.GetButton( "START" ) || Input.GetButton("Start");
			confirmBP = mp.GetButton( "O" );
			cancelBP = mp.GetButton( "A" );
			y = mp.GetButton( "Y" );
		} else {
			horAxis = Mathf.RoundToInt(Input.GetAxis( "LX" ));
			verAxis = Mathf.RoundToInt(Input.GetAxis( "LY" ));
			startBP = Input.GetButton( "START" );
			confirmBP = Input.GetButton( "O" );
			cancelBP = Input.GetButton( "A" );
			y = Input.GetButton( "Y" );
		}
		
		
		// Fires only when the stick reaches a new nonzero direction: holding 1 fires once,
		// flipping straight from 1 to -1 fires again, and returning to 0 fires nothing. The page
		// check skips dispatch when no ControllerPage is attached.
		if( horAxis != 0 && horAxis !=lastHorizontalAxis && page)
			page.onInput( InputType.Horizontal, horAxis );
		if( verAxis != 0 && verAxis != lastVerticalAxis && page)
			page.onInput( InputType.Vertical, verAxis );
		
		if (y && !lastYBP && page)
			page.onInput( InputType.Other2, 0 );
		
		if( startBP && !lastStartBP && page){
			page.onInput( InputType.Start, 0 );
		}
		if( confirmBP && !lastConfirmBP && page)
			page.onInput( InputType.Confirm, 0 );
		
		if( cancelBP && !lastCancelBP && page)
			page.onInput( InputType.Cancel, 0 );
		

		// These saves must follow every check above, or a held button would fire on every frame.
		lastYBP = y;
		
		
		lastStartBP = startBP;
		
		lastConfirmBP = confirmBP;
		
		lastCancelBP = cancelBP;
		
		lastHorizontalAxis = horAxis;
		
		lastVerticalAxis = verAxis;
	}
	
	
	
}
