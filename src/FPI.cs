/*
 * Runs the menu and match flow from one shared instance. It switches between the splash, tutorial,
 * HUD, pause and debrief pages through UI calls, and asks GameMaster and its caller to start,
 * restart or end play, mostly after PuppetMaster.WaitToDo delays. The firstGame and doNotStart
 * flags order the flow: gotoMainScreenT loads a level behind the splash and blocks its start, the
 * first BeginGameFromMainScreen shows the tutorial, and the next one starts the match. Joined pads
 * gather in the static players list, and scores are read from GameHelper.points.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class FPI{

	/// <summary>
	/// Only replaced with an empty dictionary by beginGameEnd.
	/// </summary>
	public static Dictionary<MainChar, int> points;

		/// <summary>
		/// GameHelper reaches FPI through this instance to show the debrief or restart.
		/// </summary>
		public static FPI instance = new FPI();

	/// <summary>
	/// Set by showDebrief and cleared by canEndDebrief 60 later; while it is true, endDebrief
	/// ignores input.
	/// </summary>
	bool debriefing;

    /// <summary>
    /// Player numbers that joined through addPlayer, with no duplicates; GameHelper.onReady spawns
    /// one character per entry.
    /// </summary>
    public static List<int> players = new List<int>();

    public static string[] levels = new string[]{
        "level1","level1","level1","level1","level11P"
    };

    public int currentShown;

    int loopTime;

    float pitch = 1f;

    public void init(){
        

    }

    int bestScore;

    public void begin(){
        AudioController.PlayMusic( "menu" );
        gotoMainScreenT();
        PuppetMaster.SetUpdate(checkQuit, "checkQUit", ActiveState.Generic );
        // Hooks ifLastStop to the debrief Timeline at 60, so a finished match can halt that
        // timeline.
        UI.getItem( "sc_debrief" ).GetComponent<Timeline>().setInstruction( 60, ifLastStop );
    }

    void ifLastStop(){
        
        Debug.Log("if lasT" + GameHelper.points[0] + " " + GameHelper.points[1] );
        // Five points is also the threshold that GameHelper.finishGame uses to end a match.
        if( GameHelper.points[0] >= 5 || GameHelper.points[1] >= 5 ){
            Debug.Log( " hey" );
            UI.getItem( "sc_debrief" ).GetComponent<Timeline>().Stop();
        }
    }

    void checkQuit(){
        if( Input.GetButtonDown( "quit" ) ){
            Application.Quit();
        }
    }

    public void gotoCharSelect( UI bt = null ){
        UI.transitTo( gotoMainScreenT );
    }

    public void restart( UI bt = null ){
        // Pausing is blocked before the transition starts.
        GameMaster.canPause = false;
		UI.transitTo(GameMaster.restart);
    }


    private void startLevel( string level ){
        GameMaster.startLevel(level);
    }


    public void onPause(){
        // A nonzero myPlayer makes the pause page's MultiPlayerInterface read only the pad that
        // paused.
        UI.getPage( "sc_pause" ).GetComponent<MultiPlayerInterface>().myPlayer = GameMaster.whichPlayerPressed;

        UI.getPage( "sc_pause" ).show(false,false);
        AudioController.Play( "UI_Click_Return" );
    }

    public void onResume(){
        UI.getPage( "sc_pause" ).hide(false);
        AudioController.Play( "UI_Click_Proceed" );
    }

    /// <summary>
    /// Starts play, which does nothing while doNotStart is set, then refreshes both point displays
    /// from GameHelper.points.
    /// </summary>
    public void onGameReady(){
        beginGameplayForReal();

        UI.getItem( "pointsChar1" ).GetComponent<PucksCollection>().val = GameHelper.points[0];
        UI.getItem( "pointsChar2" ).GetComponent<PucksCollection>().val = GameHelper.points[1];

    }

    public void onEndGameplay(){
        UI.getPage( "sc_pause" ).hide( false );
    }

    public void beginGameplay( UI bt ){
        UI.transitTo( beginGameplayT );
    }

    public void gotoLevelSelectFromCharScreen( UI bt = null ){
        PuppetMaster.WaitToDo( delegate(){
            
        }, 30, ActiveState.Generic );
    }

	public void GotoCharSelectFromLevel(UI bt = null){
		

	}

    /// <summary>
    /// Pause hides instantly, the splash hides animated, and level1 is loaded.
    /// </summary>
    void beginGameplayT(){
        UI.getPage( "sc_pause" ).hide( true );
        UI.getPage( "sc_splash" ).hide( false );
        startLevel( "level1" );
    }


    /// <summary>
    /// The player number is read from the page's "playerNum" proxy. The click plays only on a first
    /// join, and the press-start prompt stays up while two or more pads have joined.
    /// </summary>
    public void addPlayer( UI page ){
        int player = ((ProxyInt)Proxy.getProxy( page.gameObject, "playerNum" )).value;

        if( !players.Contains ( player ) ){
            players.Add( player );

            AudioController.Play( "UI_Click_Proceed" );
        }


        if( players.Count >= 2 ){
            UI.getPage( "pressStart" ).show( false, false );
        }
    }

    public void removePlayer( UI page ){        
        int player = ((ProxyInt)Proxy.getProxy( page.gameObject, "playerNum" )).value;

        if( players.Contains ( player ) ){
            players.Remove( player );

            AudioController.Play( "UI_Click_Return" );
        }

        if( players.Count < 2 ){
            UI.getPage( "pressStart" ).hide( false );
        }
    }
    public void beginGameplayForReal(){
        // gotoMainScreenT sets doNotStart and only BeginGameFromMainScreen clears it, so a level
        // loaded behind the splash does not start play, nor let a joined pad pause it.
        if( !doNotStart ){
            GameMaster.beginGameplay();
            PuppetMaster.WaitToDo( ()=>{

                beginGameplayRoutine( );

            }, 40, ActiveState.Play );
            GameMaster.caller.Call( "appearMainChars" );
        }
    }

    bool firstGame;

    /// <summary>
    /// Does nothing until BeginGameFromMainScreen has set firstGame.
    /// </summary>
    void beginGameplayRoutine( bool first = false ){
        if( firstGame ){
            UI.getPage("hud").show( false, false );
            UI.getPage("hud2").show( false, false );
            gameplayRoutine2( first );
        }
    }

    void gameplayRoutine2( bool first = false ){


        GameMaster.caller.Call( "realRealStart" );
    }

    public void hideTuto( UI page = null ){
        UI.getPage( "sc_tuto" ).hide( false );
        // firstGame is already true by now, so this call takes the match-starting branch.
        PuppetMaster.WaitToDo( ()=>{
                BeginGameFromMainScreen();

        }, 30, ActiveState.Generic );
    }

    /// <summary>
    /// Runs in two phases. When firstGame is false, it swaps the splash for the tutorial. Any later
    /// call clears doNotStart and starts the match.
    /// </summary>
    public void BeginGameFromMainScreen( UI page = null ){
        if( !firstGame ){
            firstGame = true;

            UI.getPage( "sc_splash" ).hide( false );

            UI.getPage( "sc_tuto" ).show( false, false );

            AudioController.Play( "UI_Click_Proceed" );
        } else {
            // Clearing doNotStart is what lets beginGameplayForReal start play from here on.
            doNotStart = false;
            PuppetMaster.WaitToDo( ()=>{
                    
                    beginGameplayRoutine0( );

            }, 30, ActiveState.Play );
            
            AudioController.Play( "Dashing" );

            PuppetMaster.WaitToDo( ()=>{

                asyncDash( );

            }, 5, ActiveState.Generic );
            
            GameMaster.caller.Call( "realStart" );

            playGameMusic();

            UI.getPage( "sc_splash" ).hide( false );
            UI.getPage( "sc_tuto" ).hide( false );


            // An active object named "Cube_Top" must exist; it is hidden and then re-enabled after
            // 100 in Play state.
            top = GameObject.Find( "Cube_Top" );
            top.SetActive(false);
            PuppetMaster.WaitToDo( delegate(){
                    top.SetActive(true);
                }, 100, ActiveState.Play );

            // The stinger sounds, and beginGameplay reloads level1 through beginGameplayT, only
            // when the pad that pressed has joined and at least two players have joined.
            if( players.Contains( MultiPlayerInterface.whichPlayerPressed ) && players.Count > 1){
                AudioController.Play( "Percussion_Stinger");


                PuppetMaster.WaitToDo( ()=>{

                    beginGameplay( page );

                }, 30, ActiveState.Generic );


                AudioController.Play( "UI_Click_Proceed" );
            }
		}
    }

    GameObject top;

    void beginGameplayRoutine0( ){

        UI.getPage("fight").show( false, false );

        UI.getPage("hud").show( false, false );
            UI.getPage("hud2").show( false, false );
        PuppetMaster.WaitToDo( ()=>{
                
                gameplayRoutine2( );

        }, 90, ActiveState.Play );

    }

    void asyncDash(){
        AudioController.Play( "Dashing" );
    }

    void playGameMusic(){
        AudioController.PlayMusic( "gameplay" );
    }

    public void gotoMainScreen( UI bt ){
        UI.transitTo( gotoMainScreenT );
        AudioController.PlayMusic("menu");
    }

    bool doNotStart;
    /// <summary>
    /// Loads level1 behind the splash. Resetting firstGame makes the next BeginGameFromMainScreen
    /// show the tutorial again, and doNotStart keeps the loaded level from starting play.
    /// </summary>
    void gotoMainScreenT( ){
        beginGameplayT();
        UI.getPage( "sc_pause" ).hide( true );
        firstGame = false;
        UI.getPage( "sc_splash" ).show( false, false );
        doNotStart = true;
        PuppetMaster.WaitToDo( ()=>{

        GameMaster.caller.Call( "doNotStartYet" );
            
    }, 0, ActiveState.Generic );

    }

    public void resetSave( UI bt ){
        Master.resetSave();
    }

    public void quit( UI bt ){
        Application.Quit();
    }

    public void onFailure(){
        compileGameStats();        
        showDied();
    }

    void compileGameStats(){

    }

    public void quitGameplay( UI bt ){
        UI.transitTo( gotoMainScreenT2 );
    }

    /// <summary>
    /// Ends gameplay, hides the HUD and result pages instantly, and zeroes the scores before
    /// reusing gotoMainScreenT.
    /// </summary>
    void gotoMainScreenT2( ){
        AudioController.PlayMusic("menu");
        GameMaster.endGameplay( true );

        UI.getPage( "hud" ).hide( true );
        UI.getPage( "hud2" ).hide( true );
        UI.getPage( "sc_debrief" ).hide( true );

        UI.getPage( "player1Win" ).hide( true );
        UI.getPage( "player2Lose" ).hide( true );

        UI.getPage( "player2Win" ).hide( true );
        UI.getPage( "player1Lose" ).hide( true );

        // Must keep two slots, since index 0 and index 1 are read throughout.
        GameHelper.points = new int[2];
        gotoMainScreenT();
    }

    void gotoMainPageT(){

        GameMaster.endGameplay( true );

        UI.getPage( "hud" ).hide( true );
        UI.getPage( "sc_debrief" ).hide( true );

        UI.getPage( "player1Win" ).hide( true );
        UI.getPage( "player2Lose" ).hide( true );

        UI.getPage( "player2Win" ).hide( true );
        UI.getPage( "player1Lose" ).hide( true );
    }

    internal void showDied() {        

        UI.hideGroup( "hud", false );

        decideNextDebriefScreen();
    }

    public void hideParent( UI bt ){
        UI.hideParent( bt.gameObject );
    }

    public void pause( UI bt ){
        GameMaster.askPause();
    }

    public void resume( UI bt ){
        GameMaster.askResume();
    }

    public void decideNextDebriefScreen(){
        normalDebrief();
    }
    void normalDebrief(){
        UI.getPage( "sc_debrief" ).show( false, false );
        UI.getPage( "hud" ).hide( false );     
        UI.getPage( "hud2" ).hide( true );

        
    }

	/// <summary>
	/// Player 1 wins only with strictly more points, so a tie such as 5 to 5 shows player2Win.
	/// </summary>
	internal void showDebrief() {
	
        UI.getPage( "sc_debrief" ).show( false, false );
        UI.getPage( "hud" ).hide( false );     
        UI.getPage( "hud2" ).hide( false );

        UI.getPage( "sc_debrief2" ).show( false, false );

        if( GameHelper.points[0] > GameHelper.points[1] ){
            UI.getPage( "player1Win" ).show( false, false );
            UI.getPage( "player2Lose" ).show( false, false );
        } else {
            UI.getPage( "player2Win" ).show( false, false );
            UI.getPage( "player1Lose" ).show( false, false );
        }
        UI.getPage("DarkBG").show(false,false);
        AudioController.PlayMusic("menu");
        // The 60 delay opens the window in which endDebrief is ignored.
        PuppetMaster.WaitToDo( canEndDebrief, 60, ActiveState.Generic );
        debriefing = true;
	}

    void canEndDebrief(){
        debriefing = false;
    }

    public void endDebrief( UI bt ){
        // Also returns to the main screen through quitGameplay, which zeroes the scores.
        if( !debriefing ){
            AudioController.Play( "UI_Click_Proceed" );
            quitGameplay( bt );UI.getPage("DarkBG").hide(false);
            UI.getPage( "sc_debrief2" ).hide( true );
            UI.getPage( "sc_debrief" ).hide( true );
        }
    }

    internal void beginGameEnd(){
        points = new Dictionary<MainChar, int>();
    }
}
