/*
 * Keeps an in-game ranking row. receivePlayer pairs each MainChar with its "ingameRanking"+N
 * avatar, and start lays the avatars out and registers update to run during Play. Each update
 * re-sorts characters by points, moves the avatars whose rank changed, and stretches the timeline
 * bar toward targetScore. The leader sits last in mainChars and is drawn larger. Every character
 * must be received before start, because slots are sized from mainChars.Count.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRanker : MonoBehaviour {

	/// <summary>
	/// Set in Awake; a later GameRanker would overwrite it.
	/// </summary>
	public static GameRanker instance;
	
	Vector3[] rankPts;

	float avatarWidth;

	Dictionary<MainChar, GameObject> avatars = new Dictionary<MainChar, GameObject>();

	public List<MainChar> mainChars = new List<MainChar>();

	/// <summary>
	/// Point total at which the timeline bar reaches its full length.
	/// </summary>
	public int targetScore = 50;

    public int bestScore;

	float timelineHeight;

	tk2dSlicedSprite timeline;

	void Awake(){
		instance = this;
	}

	public void receivePlayer( MainChar player ){
		mainChars.Add( player );
		GameObject avatar = UI.getItem( "ingameRanking"+player.mp.myPlayer );
		avatars.Add( player, avatar );
		// Measured once from the first avatar (extents are half-width, hence ×2) and used for
		// every slot.
		if( avatarWidth == 0 ){
			avatarWidth = avatar.renderer.bounds.extents.x * 2;
		}
	}

	public void start(){

		int i = 5;
		// Runs with i = 4, 3, 2, 1, hiding ingameRanking4 down to ingameRanking1.
		while( i-- > 1 ){
			UI.getItem( "ingameRanking"+i ).SetActive( false );
		}
		PuppetMaster.SetUpdate( update, "updateIngameRankings", ActiveState.Play );

		float origPicX = -182;

		rankPts = new Vector3[mainChars.Count];

		i = rankPts.Length;
		// Walks from the leader's index down. The leader gets scale 1 and an offset of (+29, -12),
		// the others 0.62, and each slot x advances by scaled width + 6. With two characters and a
		// width of 100, the leader sits at x -153 and the other at -76.
		while( --i > -1 ){
			Vector3 avatarPos = new Vector3( origPicX, 0, 0 );
			if( i == rankPts.Length-1 ){
				avatarPos.y -= 12;
				avatarPos.x += 29;
			}
			avatars[mainChars[i]].SetActive( true );

			avatars[mainChars[i]].transform.localPosition = avatarPos;
			if( i == rankPts.Length-1 ){
				avatars[mainChars[i]].transform.localScale = new Vector3( 1, 1, 1 );
			} else {
				avatars[mainChars[i]].transform.localScale = new Vector3( 0.62f, 0.62f, 1 );
			}
			mainChars[i].currentRanking = i;
			rankPts[i] = avatarPos;	
			origPicX += avatarWidth * avatars[mainChars[i]].transform.localScale.x + 6;
		}

        GameMaster.helper.numPlayers = mainChars.Count;


		timeline = UI.getItem( "timeline" ).GetComponent<tk2dSlicedSprite>();

		timelineHeight = timeline.dimensions.y;
		// An instant pass snaps every avatar to its slot and sets each ranking sprite.
		update(true);
	}

	
	void update(){
		update(false);
	}
	void update( bool instant ){


		// Sorts ascending, so the most points come last. On a tie, the negated player comparison
		// sorts player 1 after player 2, ranking player 1 higher.
		mainChars.Sort(compareChars);
		
		int maximumPoints = 0;
		int i = mainChars.Count;
		while( --i > -1 ){
			var mainChar = mainChars[i];
			maximumPoints = Mathf.Max( maximumPoints, mainChar.points );
			// Only avatars whose rank changed tween, unless instant.
			if( mainChar.currentRanking != i || instant ){
				mainChar.currentRanking = i;
				displace( avatars[mainChar], i, instant );
			}
		}
		// Width is 4 + 288.5 × the capped fraction; for example, 25 of 50 points gives 148.25.
		timeline.dimensions = new Vector2( 4 + 288.5f * (Mathf.Min((float)maximumPoints, targetScore)/targetScore), timelineHeight );
        bestScore = maximumPoints;

	}

	public float getRankPercent( MainChar mainChar ){
		// The leader gets 0; with four characters, the last place (ranking 0) gets 0.75.
		return (float)(mainChars.Count - mainChar.currentRanking-1) / mainChars.Count;
	}

	int compareChars( MainChar firstChar, MainChar nextChar ){
		int comparison = (firstChar.points).CompareTo(nextChar.points);
		if( comparison  == 0 ){
			comparison = - ((firstChar.mp.myPlayer).CompareTo((nextChar.mp.myPlayer)));
		}
		return  comparison;
	}

	/// <summary>
	/// Clears only the pairings; rankPts and avatarWidth keep their values.
	/// </summary>
	public void clean(){
		avatars = new Dictionary<MainChar, GameObject>();
		mainChars = new List<MainChar>();
	}

    void displace( GameObject gameObject, int i, bool instant ){

		tk2dSprite ranking = gameObject.transform.FindChild( "ranking" ).GetComponent<tk2dSprite>();
		// The leader shows "ranking_1", and index 0 shows "ranking_" plus the slot count.
		ranking.spriteId = ranking.GetSpriteIdByName( "ranking_"+(rankPts.Length-i) );

    	// An instant move still tweens, over 0.01, to the same target.
    	if( instant ){
    		if( i == rankPts.Length-1 ){
	            PuppetMaster.getStaticPuppet( ActiveState.Play ).Tween( gameObject.transform, 0.01f, new Holoville.HOTween.TweenParms().Prop( "localPosition", rankPts[i]).Prop( "localScale", new Vector3(1, 1, 1) ).Ease( Holoville.HOTween.EaseType.EaseInOutQuart ), "transit" + gameObject.name );
	        } else {
	        	PuppetMaster.getStaticPuppet( ActiveState.Play ).Tween( gameObject.transform, 0.01f, new Holoville.HOTween.TweenParms().Prop( "localPosition", rankPts[i]).Prop( "localScale", new Vector3(0.62f, 0.62f, 1) ).Ease( Holoville.HOTween.EaseType.EaseInOutQuart ), "transit" + gameObject.name );
	        }
    	} else {
	    	if( i == rankPts.Length-1 ){
	            PuppetMaster.getStaticPuppet( ActiveState.Play ).Tween( gameObject.transform, 0.6f, new Holoville.HOTween.TweenParms().Prop( "localPosition", rankPts[i]).Prop( "localScale", new Vector3(1, 1, 1) ).Ease( Holoville.HOTween.EaseType.EaseInOutQuart ), "transit" + gameObject.name );
	        } else {
	        	PuppetMaster.getStaticPuppet( ActiveState.Play ).Tween( gameObject.transform, 0.6f, new Holoville.HOTween.TweenParms().Prop( "localPosition", rankPts[i]).Prop( "localScale", new Vector3(0.62f, 0.62f, 1) ).Ease( Holoville.HOTween.EaseType.EaseInOutQuart ), "transit" + gameObject.name );
	    	}
    	}
    }

}
