/*
 * Checks single game rules: how a touch between two entities is routed, one-way platforms, stun
 * timing, who scores a knockout, how the stick changes a moving character's speed, and the ranking
 * HUD with its reward star. Each test first calls Host.Outside, which reruns it in a freshly
 * loaded copy of the game and answers true in the outer run, so the body only runs in the fresh
 * copy. Most steps go through Host.Do, whose command lines press pads, report contacts and pass
 * frames.
 */
using UnityEngine;
using Xunit;

public class GameRuleTests
{

	/// <summary>
	/// Counts each handler it receives and passes attack and weak touches on to the base class; the
	/// private collectorCollision is still reached, because messages are called by name.
	/// </summary>
	public class Counting : BasicSimpleEntity
	{
		public int attacks, weaks, collects;
		protected override void attackCollision(CollisionInfo inf) { attacks++; base.attackCollision(inf); }
		protected override void weakCollision(CollisionInfo inf) { weaks++; base.weakCollision(inf); }
		void collectorCollision(CollisionInfo inf) { collects++; }
	}

	[Fact]
	public void TouchesAreRoutedToTheMediatorAndAnsweredOnce()
	{
		if (Host.Outside(this)) return;
		Counting a = new GameObject("a").AddComponent<Counting>(), b = new GameObject("b").AddComponent<Counting>();
		// When a reports weakCollision on b, b counts a weak hit and a counts an attack: the named
		// handler goes to the touched object and the reporter gets the other one.
		a.enterCollision(b.gameObject, "weakCollision", new Bounds());
		Assert.Equal((0, 1), (a.weaks, b.weaks));
		Assert.Equal((1, 0), (a.attacks, b.attacks));
		// The same exchange told from b's side, naming attackCollision for a, raises the same
		// sides again, giving 2 attacks for a and 2 weak hits for b.
		b.enterCollision(a.gameObject, "attackCollision", new Bounds());
		Assert.Equal((2, 0), (a.attacks, b.attacks));
		Assert.Equal((0, 2), (a.weaks, b.weaks));

		GameObject collectible = new GameObject("coin");
		collectible.AddComponent<BasicCollectible>();
		a.enterCollision(collectible, "collectibleCollision", new Bounds());
		Assert.Equal(1, a.collects);
		// Sending the coin its message a second time leaves the count at 1, so a coin answers a
		// collector only once.
		collectible.SendMessage("collectibleCollision", new CollisionInfo(a, "basic", true));
		Assert.Equal(1, a.collects);
	}

	[Fact]
	public void AOneWayPlatformLetsABodyThroughWhileInsideIt()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		MainChar c = Host.Char(1);
		// A hit while the body is still inside the platform's zone does not ground it; after it
		// leaves the zone, the same hit does.
		Host.Do("touch Char1 platform/zone", "hit Char1 platform 0 1");
		Assert.False(c.onGround);
		Host.Do("exit Char1 platform/zone", "hit Char1 platform 0 1");
		Assert.True(c.onGround);
	}

	[Fact]
	public void AStunWearsOffThreeTimesFasterOnTheGround()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		MainChar c = Host.Char(1);
		Host.Do("hit Char1 ground 0 1");
		c.stunFor(20);
		// Twenty frames of stun at three times the rate run out between frame 6 (18 used) and
		// frame 7 (21 used).
		Host.Do("wait 6");
		Assert.True(c.stunned);
		Host.Do("wait 1");
		Assert.False(c.stunned);
		Assert.True(c.isInvincible);
		c.stunFor(20);
		// In the air the stun runs at the normal rate, so all 20 frames must pass before it ends.
		c.forceUnground();
		Host.Do("wait 19");
		Assert.True(c.stunned);
		Host.Do("wait 1");
		Assert.False(c.stunned);
	}

	[Fact]
	public void TheKnockedOutPlayerGivesThePointToTheOther()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		Host.Dash(2);
		Host.Do("touch Char2/Head/hat/attacker Char1/Head", "wait 3");
		Assert.Equal(new[] { 0, 1 }, GameHelper.points);
		// Sprite ids come from one table shared by every sprite, so a throwaway sprite gives the
		// id of wins2, which wins1_symb must show.
		Assert.Equal(new tk2dSprite().GetSpriteIdByName("wins2"), UI.getItem("wins1_symb").GetComponent<tk2dSprite>().spriteId);
	}

	[Fact]
	public void PushingAgainstTheMotionTurnsFaster()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		MainChar c = Host.Char(1);
		c.vX = 2;
		Host.Do("axis 1 LX 1", "wait 1");
		float along = c.vX;
		c.vX = 2;
		Host.Do("axis 1 LX -1", "wait 1");
		// At speed 2, pushing along the motion adds 0.5, giving 2.5 × 0.892 = 2.23; pushing
		// against it takes away 1.75 × 0.5, giving 1.125 × 0.892 ≈ 1.0035.
		Assert.Equal((2 + 0.5f) * 0.892f, along, 3);
		Assert.Equal((2 - 1.75f * 0.5f) * 0.892f, c.vX, 3);
	}

	[Fact]
	public void TheRankerOrdersByPointsAndTheStarReachesItsTarget()
	{
		if (Host.Outside(this)) return;
		Host.StartMatch();
		GameRanker ranker = GameRanker.instance;
		ranker.receivePlayer(Host.Char(1));
		ranker.receivePlayer(Host.Char(2));
		ranker.start();
		Assert.Equal(2, GameMaster.helper.numPlayers);
		Assert.False(UI.getItem("ingameRanking3").activeSelf);
		Assert.Equal(1, Host.Char(1).currentRanking);
		Host.Char(2).points = 25;
		Host.Do("wait 1");
		Assert.Equal(1, Host.Char(2).currentRanking);
		// With 25 points Char2 ranks first and Char1 sits at 0.5, so the timeline is 4 + 288.5 ×
		// 0.5 = 148.25 wide.
		Assert.Equal(0.5f, ranker.getRankPercent(Host.Char(1)));
		Assert.Equal(4 + 288.5f * 0.5f, UI.getItem("timeline").GetComponent<tk2dSlicedSprite>().dimensions.x, 2);
		tk2dSprite rank = UI.getItem("ingameRanking2").transform.FindChild("ranking").GetComponent<tk2dSprite>();
		Assert.Equal(rank.GetSpriteIdByName("ranking_1"), rank.spriteId);

		RewardStar star = UI.getItem("hud2").transform.FindChild("rewardStar").GetComponent<RewardStar>();
		star.show();
		Host.Do("wait 70");
		// Seventy frames after show, the star has risen to a local height of 200; after
		// gotoTarget, 170 frames bring it onto the target, compared as printed text rather than as
		// exact floats.
		Assert.Equal(200f, star.transform.localPosition.y, 1);
		star.gotoTarget(new Vector3(50, 60, 0));
		Host.Do("wait 170");
		Assert.Equal(new Vector3(50, 60, 0).ToString(), star.transform.position.ToString());
	}
}
