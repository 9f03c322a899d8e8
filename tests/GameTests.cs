/*
 * Plays the game scene through Session and checks stage set-up, scoring and level progression.
 * Factories save keys such as level, sublevel, task values and pool positions before launch.
 * Press, release and wait commands steer the diver, and assertions read GM fields, on-screen texts
 * and saved keys. Helpers move the duck or the ring under the diver mid-air, so a hit or a miss
 * can be forced at a known z offset. One theory pins the diver's angle to test entry scoring on
 * its own.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>Start-up and the game scene, played through the player.</summary>
public class GameTests
{
	[Fact]
	public void FirstLaunchWritesTheDefaultsAndALaterLaunchResetsTheRing()
	{
		using Session s = new Session();
		s.Player.Start("sZero");
		// The switch from sZero to s0 comes between 1.9 and 2.4 seconds after start.
		s.Player.Wait(1.9f);
		Assert.Equal("sZero", Host.SceneName);
		s.Player.Wait(0.5f);
		Assert.Equal("s0", Host.SceneName);
		// First-launch defaults are sound and vibration on, stage 1-1, the tutorial not shown, and
		// show_ring 0.
		Assert.True(s.Load<bool>("sound_on") && s.Load<bool>("vibrate_on"));
		Assert.Equal((1, 1), (s.Load<int>("level"), s.Load<int>("sublevel")));
		Assert.False(s.Load<bool>("tutorial_is_shown"));
		Assert.Equal(0, s.Load<int>("show_ring"));
		// A saved show_ring of 1 comes back as -1 after a relaunch.
		s.Save("show_ring", 1);
		s.Relaunch("sZero");
		s.Player.Wait(2.5f);
		Assert.Equal(-1, s.Load<int>("show_ring"));
	}

	[Fact]
	public void SetUpPlacesTheSavedStageAndStartsStraightAway()
	{
		using Session s = Session.Stage(7, 1, ("show_ring", -1));
		s.Player.Wait(0.1f);
		Transform pool = GameObject.FindGameObjectWithTag("pool").transform;
		// Stage 7-1 uses Pool3 at (0, -1, 2) and removes Pool0. It shows the city location, takes
		// groundColors[1], spawns a ring, and saves show_ring as 1 in place of the -1 it was
		// given.
		Assert.Equal("Pool3", pool.name);
		Assert.Equal(new Vector3(0, -1, 2), pool.position);
		Assert.Null(GameObject.Find("Pool0"));
		Assert.NotNull(GameObject.Find("LocationCity"));
		Assert.Equal(s.GM.groundColors[1], s.GM.groundMat.color);
		Assert.NotNull(GameObject.Find("Ring0(Clone)"));
		Assert.Equal(1, s.Load<int>("show_ring"));
		// The banner has three spaces between LEVEL and the stage.
		Assert.Equal("LEVEL   7-1", s.Text("Banner"));
		Assert.StartsWith("GAIN DEPTH\n<size=5.5>", s.Text("Goal1"));
	}

	/// <summary>
	/// Each row gives level, sublevel, an optional cohort flag, the expected pool index and the
	/// pool's y. For example, 21-5 uses pool 10 at y -20, while AB_noOvershoot moves 1-2 to pool 4
	/// at y -5. An empty flag launches with no cohort.
	/// </summary>
	[Theory]
	[InlineData(1, 1, "", 1, -1)]
	[InlineData(9, 4, "", 1, -15)]
	[InlineData(10, 2, "", 2, -5)]
	[InlineData(21, 5, "", 10, -20)]
	[InlineData(8, 6, "", 0, -50)]
	[InlineData(1, 2, "AB_noOvershoot", 4, -5)]
	[InlineData(5, 3, "AB_firstDuckDepth", 0, -10)]
	public void ThePoolFollowsTheLevelAndItsDepthTheSubLevel(int level, int sub, string flag, int pool, float y)
	{
		using Session s = Session.StageWith(flag == "" ? new string[0] : new[] { flag }, level, sub);
		Assert.Equal(pool, s.GM.poolIndex);
		Assert.Equal(y, GameObject.FindGameObjectWithTag("pool").transform.position.y);
	}

	/// <summary>
	/// Each row pairs a stage with its one goal and target. For example, 2-4 asks for 1.5 flips and
	/// 13-6 for a touchdown.
	/// </summary>
	[Theory]
	[InlineData(1, 1, "depth", 2f)]
	[InlineData(2, 4, "flips", 1.5f)]
	[InlineData(3, 2, "duck", 1f)]
	[InlineData(7, 6, "depth", 15f)]
	[InlineData(13, 6, "touchdown", 1f)]
	public void EachStageTypeHasItsGoal(int level, int sub, string goal, float target)
	{
		using Session s = Session.Stage(level, sub);
		Assert.Single(s.GM.goals);
		Assert.Equal((goal, target), (s.GM.goals[0].taskName, s.GM.goals[0].taskTargetValue));
	}

	[Fact]
	public void ARandomTargetIsSavedAndKeptForTheStage()
	{
		using Session s = Session.Stage(10, 3, ("10-3_task_value", 7f));
		// A value saved under level-sub_task_value becomes the target. With nothing saved, 11-2
		// draws a duck depth between 2 and 5 and saves it under that key.
		Assert.Equal(("entry", 7f), (s.GM.goals[0].taskName, s.GM.goals[0].taskTargetValue));
		using Session t = Session.Stage(11, 2);
		float duckDepth = t.GM.goals[0].taskTargetValue;
		Assert.InRange(duckDepth, 2, 5);
		Assert.Equal(duckDepth, t.Load<float>("11-2_task_value"));
	}

	[Fact]
	public void MultitaskStagesPickASavedListBelowLevel13FromTheEasyOnes()
	{
		using Session s = Session.Stage(12, 2);
		// The pick is saved under the bare key 12-2: index 6 selects goals_2_7 and index 7 selects
		// goals_2_8. Stage 6-3 takes its list from pool4_cs.tasks3 instead.
		int index = s.Load<int>("12-2");
		Assert.InRange(index, 6, 7);
		Assert.Same(index == 6 ? s.GM.goals_2_7 : s.GM.goals_2_8, s.GM.goals);
		Assert.True(s.GM.goals.Length > 1);
		using Session t = Session.Stage(6, 3);
		Assert.Same(t.GM.pool4_cs.tasks3, t.GM.goals);
	}

	[Fact]
	public void PlayButtonSlidesTheStartScreenAwayAndShowsGoalsAndBanner()
	{
		using Session s = Session.Stage(1, 1, ("show_start_screen", true));
		s.Player.Wait(0.5f);
		Assert.Equal("LEVEL 1", s.Text("LevelCardTitle"));
		// On the start screen the diver does not update until Play is clicked. After that the card
		// is gone, the goal and banner show, and show_start_screen is saved as false.
		Assert.True(s.GM.diver_cs.dontUpdate);
		s.Do("click ButtonPlay", "wait 1");
		Assert.Null(GameObject.Find("LevelCard"));
		Assert.Equal("GAIN DEPTH\n<size=5.5>2m", s.Text("Goal1"));
		Assert.Equal("LEVEL   1-1", s.Text("Banner"));
		Assert.False(s.GM.diver_cs.dontUpdate);
		Assert.False(s.Load<bool>("show_start_screen"));
	}

	[Fact]
	public void APlainDiveShowsItsStatsAsTheyHappenAndScoresTheSumOfItsAwards()
	{
		using Session s = Session.Stage(1, 1);
		// The commands crouch for 0.5 s, jump, tuck for 0.3 s and open. Mid-air the flips stat
		// already shows and no result is out yet.
		s.Do("wait 0.3", "press", "wait 0.5", "release", "wait 0.4", "press", "wait 0.3", "release", "wait 0.7");
		Diver d = s.GM.diver_cs;
		Assert.Equal("FLIPS\n<size=36>" + d.flipCount, s.Text("StatFlips"));
		Assert.Null(s.Text("Result"));
		s.Do("wait 6");
		Assert.Equal("ENTRY\n<size=36>" + d.entryScore + "/10", s.Text("StatEntry"));
		// The expected score is minus depth, plus flipCount times ten truncated, plus entryScore
		// times ten, plus 50. With depth -4, flipCount 1.55 and entryScore 8, that gives 4 + 15 +
		// 80 + 50 = 149. The saved score must equal this sum.
		int sum = -d.depth + (int)(d.flipCount * 10) + d.entryScore * 10 + 50;
		Assert.StartsWith("<color=#00FF00>LEVEL UP!</color>\n\n<size=50%>SCORE\n\n+" + sum + "\n", s.Text("Result"));
		Assert.Equal(sum, s.Load<int>("score"));
		// The level-up moves 1-1 to 1-2 and resets attempts to 10.
		Assert.Equal((1, 2, 10), (s.Load<int>("level"), s.Load<int>("sublevel"), s.Load<int>("attempts")));
		Assert.True(s.Printed("Leaderboard"));
	}

	[Fact]
	public void HoldingFarTooLongCrashesOnTheGroundAndTriesAgain()
	{
		using Session s = Session.Stage(1, 1);
		// A crash uses one of ten attempts and swaps the body for the demolition object. The next
		// launch's banner counts attempt 2 of 10.
		s.Crash();
		Assert.StartsWith("TRY AGAIN", s.Text("Result"));
		Assert.Equal(9, s.Load<int>("attempts"));
		Assert.False(s.GM.diver_cs.diverBody.activeSelf);
		Assert.True(s.GM.diver_cs.demolition.activeSelf);
		Assert.Equal("ATTEMPT   2/10", Relaunched(s).Text("Banner"));
	}

	/// <summary>
	/// Relaunches into s0 on the same saves and waits 0.1 s so the new scene can set up before the
	/// caller reads it.
	/// </summary>
	static Session Relaunched(Session s)
	{
		s.Relaunch("s0");
		s.Player.Wait(0.1f);
		return s;
	}

	/// <summary>Where the diver's body is along the pool, now.</summary>
	static float BodyZ(Session s) => s.GM.diver_cs.transform.TransformPoint(s.GM.diver_cs.col.center).z;

	[Theory]
	[InlineData(1, 5, 2, 1, true)]
	[InlineData(13, 5, 13, 6, false)]
	[InlineData(13, 2, 13, 3, false)]
	[InlineData(13, 6, 14, 1, true)]
	public void AReachedGoalLevelsUpAndShowsTheStartScreenOnANewLevel(int level, int sub, int nextLevel, int nextSub, bool startScreen)
	{
		using Session s = Session.Stage(level, sub, (level + "-" + sub + "_task_value", 2f), (level + "-" + sub + "_poolPosZ", 0f));
		// A saved target of 2 and a pool z of 0 let the standard Dive reach the goal. The rows
		// show 1-5 leading to 2-1 with the start screen, and level 13 running to sublevel 6 before
		// 14-1.
		s.Dive();
		Assert.StartsWith("<color=#00FF00>LEVEL UP!", s.Text("Result"));
		Assert.Equal((nextLevel, nextSub), (s.Load<int>("level"), s.Load<int>("sublevel")));
		Assert.Equal(startScreen, s.Load<bool>("show_start_screen"));
	}

	[Theory]
	[InlineData(2, 1, 1, 5)]
	[InlineData(2, 3, 2, 2)]
	[InlineData(1, 1, 1, 1)]
	public void TheLastFailedAttemptLevelsDown(int level, int sub, int downLevel, int downSub)
	{
		using Session s = Session.Stage(level, sub, ("attempts", 1));
		// With one attempt left, a crash levels down and refills attempts to 10: 2-1 drops to 1-5,
		// 2-3 to 2-2, and 1-1 stays at 1-1.
		s.Crash();
		Assert.StartsWith("<color=#FF0073>LEVEL DOWN", s.Text("Result"));
		Assert.Equal((downLevel, downSub, 10), (s.Load<int>("level"), s.Load<int>("sublevel"), s.Load<int>("attempts")));
	}

	[Fact]
	public void TheBonusDiveTouchesDown()
	{
		using Session s = Session.Stage(13, 6);
		// On 13-6 the dive counts one touchdown, shown as +100.
		s.Dive();
		Assert.Equal(1, s.GM.diver_cs.touchdown);
		Assert.Equal("TOUCH DOWN\n+100", s.Text("AwardTouchdown"));
	}

	/// <summary>Dives at 3-1 with the duck moved under the diver's body, offset on z, and waits for the result.</summary>
	static Session DiveOntoDuck(float offset)
	{
		Session s = Session.Stage(3, 1);
		s.Do("wait 0.3", "press", "wait 0.5", "release", "wait 0.9");
		Transform duck = GameObject.Find("Duck").transform;
		// The duck keeps its own height; only z follows the body, and x is forced to 0.
		duck.position = new Vector3(0, duck.position.y, BodyZ(s) + offset);
		s.Do("wait 6");
		return s;
	}

	/// <summary>Dives at 7-1 with the ring stopped under the diver's body, its centre offset on z, and waits for the result.</summary>
	static Session DiveThroughRing(float offset)
	{
		// This saved show_ring value is the one the set-up test finds a ring with, and pool z 0
		// fixes the pool. The loop below then waits in 0.02 s steps until the diver drops below y
		// 1.5.
		Session s = Session.Stage(7, 1, ("show_ring", -1), ("7-1_poolPosZ", 0f));
		s.Do("wait 0.3", "press", "wait 1.1", "release", "wait 0.5");
		while (s.GM.diver_cs.transform.position.y > 1.5f) s.Player.Wait(0.02f);
		Transform ring = GameObject.FindGameObjectWithTag("ring").transform;
		// DOKill stops the ring's running tweens, so the position set next is not overwritten.
		ring.DOKill();
		ring.position = new Vector3(0, ring.position.y, BodyZ(s) + offset);
		s.Do("wait 7");
		return s;
	}

	[Fact]
	public void HittingTheDuckDeadCentreIsAPerfectHitThatCarriesItDown()
	{
		using Session s = DiveOntoDuck(0);
		// Offset 0 is a perfect hit: the duck is reparented to the diver and the stage is won.
		Assert.Equal((1, 1), (s.GM.diver_cs.ducksHit, s.GM.diver_cs.ducksHitPerfect));
		Assert.Same(s.GM.diver_cs.transform, GameObject.Find("Duck").transform.parent);
		Assert.True(GameObject.Find("AwardPerfectDuckHit").activeSelf);
		Assert.StartsWith("<color=#00FF00>LEVEL UP!", s.Text("Result"));
	}

	[Fact]
	public void DivingThroughTheRingAddsTheRingAward()
	{
		using Session s = DiveThroughRing(0);
		Assert.Contains("LORD OF\nTHE RINGS\n\n+200", s.Text("Result"));
	}

	[Fact]
	public void TheRingsRimCrashesTheDiverAndTheDucksEndIsAPlainHit()
	{
		// Each using block ends its session, deleting its save folder, before the next session
		// starts. An offset of -0.875 hits the rim and crashes, and 0.45 hits the duck's end as a
		// plain hit.
		using (Session s = DiveThroughRing(-0.875f))
		{
			Assert.True(s.GM.diver_cs.demolition.activeSelf);
			Assert.StartsWith("TRY AGAIN\n\n<size=50%>SCORE", s.Text("Result"));
		}
		using (Session s = DiveOntoDuck(0.45f))
		{
			Assert.Equal((1, 0), (s.GM.diver_cs.ducksHit, s.GM.diver_cs.ducksHitPerfect));
			Assert.NotSame(s.GM.diver_cs.transform, GameObject.Find("Duck").transform.parent);
			Assert.True(GameObject.Find("AwardDuckHit").activeSelf);
		}
	}

	/// <summary>
	/// Each row maps a tilt to an entry score: 2° scores 10, 15° scores 7, 47° scores 1, and 60°
	/// scores 0.
	/// </summary>
	[Theory]
	[InlineData(2, 10)]
	[InlineData(6, 9)]
	[InlineData(15, 7)]
	[InlineData(32, 4)]
	[InlineData(47, 1)]
	[InlineData(60, 0)]
	public void TheEntryIsScoredByTheDiversAngle(float angle, int score)
	{
		using Session s = Session.Stage(2, 1);
		s.Do("wait 0.3", "press", "wait 0.3", "release", "wait 0.2");
		Rigidbody rb = s.GM.diver_cs.rb;
		// A huge inertia tensor and zero angular velocity hold the rotation set below, so only the
		// tilt about x decides the entry. The diver is placed at y 0.5, falling at 3 units per
		// second.
		rb.inertiaTensor = Vector3.one * 1e9f;
		rb.angularVelocity = Vector3.zero;
		rb.velocity = new Vector3(0, -3, 0);
		rb.transform.position = new Vector3(0, 0.5f, 1.2f);
		rb.transform.rotation = Quaternion.Euler(angle, 0, 0);
		s.Do("wait 0.5");
		Assert.Equal(score, s.GM.diver_cs.entryScore);
	}
}
