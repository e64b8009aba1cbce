/*
 * Wraps OuyaInput so one component can read either a single pad or any pad. A myPlayer of 0 means
 * any of players 1 to maxPlayers, and any other value reads only that pad. Input names are parsed
 * by name into OuyaButton or OuyaAxis members, and players into "P0"+number OuyaPlayer members, so
 * the strings must match those enum names or Enum.Parse throws. Successful button reads record the
 * pressing pad in static whichPlayerPressed.
 */
using UnityEngine;


public class MultiPlayerInterface : MonoBehaviour {
    public int myPlayer;

    /// <summary>
    /// Shared by every instance and left unchanged when a read returns false.
    /// </summary>
    public static int whichPlayerPressed;

    public static int maxPlayers = 4;

    public bool GetButton( string input ){
    	if( myPlayer == 0 ){
    		int iter = maxPlayers+1;
    		// Checks pads 4 down to 1, so when two press at once, the higher number is reported.
    		while( --iter > 0 ){
    			if( OuyaInput.GetButton( (OuyaButton)System.Enum.Parse( typeof( OuyaButton ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+iter ) ) ){
    				whichPlayerPressed = iter;
    				return true;
    			}
    		}
    	} else if( OuyaInput.GetButton( (OuyaButton)System.Enum.Parse( typeof( OuyaButton ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+myPlayer ) ) ){ 
    		whichPlayerPressed = myPlayer;
    		return true;
    	}
    	return false;
    }

    public bool GetButtonDown( string input ){
        if( myPlayer == 0 ){
            int iter = maxPlayers+1;
            while( --iter > 0 ){
                if( OuyaInput.GetButtonDown( (OuyaButton)System.Enum.Parse( typeof( OuyaButton ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+iter ) ) ){
                    whichPlayerPressed = iter;
                    return true;
                }
            }
        } else if( OuyaInput.GetButtonDown( (OuyaButton)System.Enum.Parse( typeof( OuyaButton ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+myPlayer ) ) ){ 
            whichPlayerPressed = myPlayer;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Here whichPlayerPressed is the out parameter and hides the static field. A hit sets only the
    /// out value, and a miss copies the static field's current value.
    /// </summary>
    public static bool GetButtonDown( string input, int myPlayer, out int whichPlayerPressed ){
        if( myPlayer == 0 ){
            int iter = maxPlayers+1;
            while( --iter > 0 ){
                if( OuyaInput.GetButtonDown( (OuyaButton)System.Enum.Parse( typeof( OuyaButton ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+iter ) ) ){
                    whichPlayerPressed = iter;
                    return true;
                }
            }
        } else if( OuyaInput.GetButtonDown( (OuyaButton)System.Enum.Parse( typeof( OuyaButton ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+myPlayer ) ) ){ 
            whichPlayerPressed = myPlayer;
            return true;
        }
        whichPlayerPressed = MultiPlayerInterface.whichPlayerPressed;
        return false;
    }

    /// <summary>
    /// With myPlayer 0, averages over the pads whose value is nonzero. For example, P1 at 1.0 and
    /// P2 at -0.5 give 0.5 / 2 = 0.25, and no moving pad gives 0.
    /// </summary>
    public float GetAxis( string input ){
        if( myPlayer == 0 ){
            int iter = maxPlayers+1;
            float currentValue = 0;
            int numAxes = 0;
            while( --iter > 0 ){
                float curAxis = OuyaInput.GetAxis( (OuyaAxis)System.Enum.Parse( typeof( OuyaAxis ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+iter ) );
                if( curAxis != 0 ){
                	numAxes ++ ;
                }
                currentValue += curAxis;
            }
            if( numAxes == 0 ){
            	return 0;
            }
            return currentValue/numAxes;
        }
        return OuyaInput.GetAxis( (OuyaAxis)System.Enum.Parse( typeof( OuyaAxis ), input ), (OuyaPlayer)System.Enum.Parse( typeof( OuyaPlayer ), "P0"+myPlayer ) );
    }
}
