/*
 * Per-match helper. init subscribes to GameMaster events, onReady spawns a character for each
 * player in FPI.players, and finishGame decides after a round whether the match ends in the
 * debrief or restarts.
 */
using UnityEngine;

public class GameHelper{

	int cToSpawn = 13;
    public int numPlayers;
    public GameHelper( Initializer initializer ){

    }
	/// <summary>
	/// Index 0 holds player 1's score and index 1 holds player 2's; FPI reads and resets the same
	/// array.
	/// </summary>
	public static int[] points = new int[2];

	tk2dSlicedSprite timeline;

	float timelineHeight;

	int timeTillNextSpawn;

    public static bool finishedGame;

	public void init(){
		GameMaster.caller.Listen( "beginGameplay", onBeginGameplay );
		GameMaster.caller.Listen( "ready", onReady );

		BaseParticle.particleCam = GameMaster.cam;
		GameMaster.caller.Listen( "dieBegin", onDieBegin );
		GameMaster.caller.Listen( "startPower",onStartPower);
        finishedGame = false;
	}

    public void onStartPower(){
    }


    void spawnBonus(){
    }

    public void onReady(){
        // Player numbers come from FPI.players in join order.
        foreach (int player in FPI.players) {
            spawnPlayer(player);
        }
    }
    void onBeginGameplay(){
		
	}

    void onDieBegin(){


		UI.hideGroup( "hud", false );
		GameMaster.canPause = false;
	}

	public void update(){

        

        updateTime();
        


	}

    void updateTime( ){
		int seconds = GameMaster.realTime;
    }

    void stepUpGame(){
        
    }
    /// <summary>
    /// A loser of 2 checks index 0 (player 1's score), and any other value checks index 1. For
    /// example, points {5,3} with loser 2 gives 5 ≥ 5, which ends the match. This method reads the
    /// score and does not add to it.
    /// </summary>
    public void finishGame(int loser){
        int index = loser == 2 ? 0 : 1;

        if( points[index] >=  5){  
            FPI.instance.beginGameEnd();
            GameMaster.caller.Call( "finishGame" );
            GameMaster.canPause = false;
            GameMaster.gameState = ActiveState.Interface;
             FPI.instance.showDebrief();
	    } else {
            // Below five points, the round restarts through FPI.
            FPI.instance.restart(null);
        }
    }

    public void destroy(){
        
    }

    internal void spawnPlayer(int player){
        // The prefab must sit under a Resources folder at this path, or Instantiate gets null. Player 1
        // starts on the left and player 2 mirrored on the right.
        GameObject toon = GameObject.Instantiate(Resources.Load( "MainChars/MainChar" ), new Vector3( player == 1 ? -300 : 300, -200, 0 ), Quaternion.identity )as GameObject;
        // Named "Char1" or "Char2".
        toon.name = "Char" + player;

        MainChar mainChar = toon.GetComponent<MainChar>();
        mainChar.setPlayer(player);
        
    }
}
