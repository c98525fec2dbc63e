/*
 * Tests the prey scripts in scenes built in code. Rats run a waypoint path, flee to a hole and die
 * on contact; creatures circle a route and attack the player; deer walk to a spot or are
 * redirected by a trigger. AttackReceiver takes the player's place and counts the attack messages
 * the prey send. Most tests advance time with Run or step frame by frame, then read animator
 * flags, positions, counters in Constants and the game state.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Stands in for the player's script in prey scenes: counts the messages the prey send it.
/// </summary>
public class AttackReceiver : MonoBehaviour
{
	public int attacks;
	public int attacksOnPress;

	void Attack ()
	{
		attacks++;
	}

	void AttackOnPress ()
	{
		attacksOnPress++;
	}
}

public class PreyTests : SceneTest
{
	private static readonly Vector3 pointA = new Vector3 (0, 0.5f, 8);
	private static readonly Vector3 pointB = new Vector3 (6, 0.5f, 8);
	private AttackReceiver player;

	/// <summary>
	/// A rat at the origin on path 1 of two, the player at playerAt, and a far hole besides the given ones.
	/// </summary>
	private GameObject RatScene (Vector3 playerAt, params Vector3[] holes)
	{
		// Where the player starts decides the case: 50 units behind the rat leaves it running its
		// path, and 5 units to its side is the setup of the flee tests.
		player = Make ("Player", "Player", playerAt, 1).AddComponent<AttackReceiver> ();
		GameObject paths = Make ("PreyPaths", "PreyPaths", Vector3.zero);
		paths.AddComponent<PreyPathFinder> ();
		// Path0's only point lies 30 units to the -x side, while path 1's first point A lies
		// straight ahead in +z, so the rat's first push shows which path it took.
		Make ("Elsewhere", "Untagged", new Vector3 (-30, 0.5f, 0), 0, Make ("Path0", "Untagged", Vector3.zero, 0, paths));
		GameObject path = Make ("Path1", "Untagged", Vector3.zero, 0, paths);
		Make ("A", "Untagged", pointA, 0, path);
		Make ("B", "Untagged", pointB, 0, path);
		// Every rat scene holds this hole 90 units away, so any hole a test adds is the nearer
		// choice.
		Make ("FarHole", "DestPos", new Vector3 (0, 0.5f, 90), 1);
		foreach (Vector3 hole in holes)
			Make ("Hole", "DestPos", hole, 1);
		Constants.currentPos = 1;
		return Rat (Vector3.up * 0.5f);
	}

	private static GameObject Rat (Vector3 position, string name = "Rat")
	{
		GameObject rat = Make (name, "eat", position, 1);
		Body (rat, 20, 10);
		rat.AddComponent<Animator> ();
		rat.AddComponent<RatAI> ();
		return rat;
	}

	[Fact]
	public void RatRunsItsPathAndIsRemovedAfterTheLastWaypoint ()
	{
		GameObject rat = RatScene (new Vector3 (0, 0.5f, -50));
		Run (2 * dt);
		Vector3 velocity = rat.GetComponent<Rigidbody> ().velocity;
		Assert.True (Flag (rat, "IsRun"));
		Assert.True (velocity.z > 0 && Math.Abs (velocity.x) < 1e-4f, "pushed towards A, on path 1");
		float nearestToA = float.MaxValue, reachedLast = 0;
		Vector3 lastSeen = Vector3.zero;
		// Runs at most 2000 frames, 40 seconds at dt 0.02, and stops early once the rat is
		// destroyed, since a destroyed Unity object compares equal to null.
		for (int frame = 0; frame < 2000 && rat; frame++)
		{
			lastSeen = rat.transform.position;
			nearestToA = Math.Min (nearestToA, Vector3.Distance (lastSeen, pointA));
			EngineHost.Step (dt);
			// The first frame that shows IsIdle marks arrival at the last waypoint; a stored time
			// of zero means it has not been seen yet.
			if (reachedLast == 0 && rat && Flag (rat, "IsIdle"))
				reachedLast = Time.time;
		}
		Assert.True (rat == null);
		Assert.True (nearestToA < 3.1f);
		Assert.True (Vector3.Distance (lastSeen, pointB) < 3);
		// Removal is expected 0.19 to 0.23 seconds after that, about 10 to 11 frames.
		Assert.InRange (Time.time - reachedLast, 0.19f, 0.23f);
	}

	[Theory]
	[InlineData (0, 600, 799, 160)]
	[InlineData (1, 800, 999, 170)]
	public void RatForceAndFleeSpeedFollowGameModeAndLevel (int gameMode, int lowest, int highest, float ratio)
	{
		UserPrefs.gameMode = gameMode;
		UserPrefs.currentLevel = 5;
		GameObject rat = RatScene (new Vector3 (0, 0.5f, -50));
		Run (2 * dt);
		Rigidbody body = rat.GetComponent<Rigidbody> ();
		// Inverts one frame of damped motion: speed times mass times (1 + drag·dt) / dt, where 1 +
		// 10·0.02 = 1.2. The asserted band is the mode's range shifted up by 20.
		float force = body.velocity.magnitude * body.mass * (1 + body.drag * dt) / dt;
		Assert.InRange (force, lowest + 20 - 0.5f, highest + 20 + 0.5f);

		// With the body kinematic and the player 5 units to the rat's -x side, the rat's movement
		// per frame is its flee speed. The test expects that speed to be (force − 20) / ratio, for
		// example 640 / 160 = 4 units a second in mode 0.
		body.isKinematic = true;
		player.transform.position = rat.transform.position - new Vector3 (5, 0, 0);
		Run (2 * dt);
		Vector3 before = rat.transform.position;
		Run (dt);
		Assert.Equal (force - 20, Vector3.Distance (before, rat.transform.position) / dt * ratio, 0);
	}

	[Fact]
	public void RatFleesToTheClosestHoleAndEscapesThere ()
	{
		// The holes lie 30 units away in +x, 20 in -z and 90 in +z; the rat must head for the -z
		// hole, the closest, and escape between 3 and 6 seconds in.
		GameObject rat = RatScene (new Vector3 (-5, 0.5f, 0), new Vector3 (30, 0.5f, 0), new Vector3 (0, 0.5f, -20));
		Run (3 * dt);
		Assert.True (rat.transform.position.z < 0 && Math.Abs (rat.transform.position.x) < 1e-3f);
		for (int frame = 0; frame < 1000 && rat; frame++)
			EngineHost.Step (dt);
		Assert.True (rat == null);
		Assert.InRange (Time.time, 3, 6);
	}

	[Fact]
	public void HoleTouchedInTheFirstThreeSecondsKeepsTheRat ()
	{
		// Same layout with the hole only 10 units off: the rat reaches it early, and the test
		// expects the rat to still be there after 6 seconds.
		GameObject rat = RatScene (new Vector3 (-5, 0.5f, 0), new Vector3 (0, 0.5f, -10));
		Run (6);
		Assert.True (rat != null);
	}

	[Fact]
	public void EscapingSpecialRatLowersTheEscapeCountInLevelType3 ()
	{
		Constants.levelType = 3;
		Constants.escapeCount = 2;
		GameObject rat = RatScene (new Vector3 (-5, 0.5f, 0), new Vector3 (0, 0.5f, -20));
		rat.name = "SpecialRat(Clone)";
		Run (6);
		Assert.True (rat == null);
		Assert.Equal (1, Constants.escapeCount);
	}

	[Fact]
	public void OutsideGameplayRatsIdle ()
	{
		GameObject runner = RatScene (new Vector3 (0, 0.5f, -50), new Vector3 (0, 0.5f, -70));
		// A second rat only 5 units from the player, with the hole at z -70 beyond it, while the
		// runner stays 50 units away.
		GameObject fleeing = Rat (new Vector3 (0, 0.5f, -45), "Fleeing");
		Run (3 * dt);
		Game.ChangeState (GameManager.GameState.MISSIONDESCRIPTION);
		Vector3 fleeingAt = fleeing.transform.position;
		Run (dt);
		Assert.True (Flag (runner, "IsIdle") && !Flag (runner, "IsRun"));
		Assert.True (runner.GetComponent<Rigidbody> ().isKinematic);
		Run (1);
		Assert.True (Flag (fleeing, "IsIdle"));
		Assert.Equal (fleeingAt, fleeing.transform.position);
		Game.ChangeState (GameManager.GameState.GAMEPLAY);
		Vector3 runnerAt = runner.transform.position;
		Run (2 * dt);
		Assert.True (Flag (runner, "IsRun") && runner.transform.position.z > runnerAt.z, "runs its path again");
	}

	[Fact]
	public void RatTouchingThePlayerDiesOnce ()
	{
		// The player stands half a unit ahead, so its unit box overlaps the rat's from the first
		// frame.
		GameObject rat = RatScene (new Vector3 (0, 0.5f, 0.5f));
		Run (dt);
		Assert.True (Flag (rat, "IsDeath"));
		Assert.False (Flag (rat, "IsRun") || Flag (rat, "IsEat") || Flag (rat, "IsIdle"));
		Assert.Equal (1, player.attacksOnPress);
		// The kill is counted between 1.22 and 1.34 seconds after contact. The rat is removed by
		// 2.04 seconds, and the count stays at one.
		Run (1.2f);
		Assert.Equal (0, Constants.ratKilled);
		Run (0.12f);
		Assert.Equal (1, Constants.ratKilled);
		Assert.Equal (GameManager.SoundState.RATDEATH, Game.GetSoundState ());
		Assert.NotNull (GameObject.Find ("RatDeathEffect(Clone)"));
		Run (0.7f);
		Assert.True (rat == null);
		Assert.Equal (1, Constants.ratKilled);
	}

	[Fact]
	public void MouseTrapKillsTheRatWithoutAttackingThePlayer ()
	{
		GameObject rat = RatScene (new Vector3 (0, 0.5f, -5));
		Make ("Trap", "MouseTrap", new Vector3 (0.5f, 0.5f, 0), 1);
		Run (1.4f);
		Assert.True (Flag (rat, "IsDeath"));
		Assert.Equal (0, player.attacksOnPress);
		Assert.Equal (1, Constants.ratKilled);
	}

	[Fact]
	public void RatDyingInLevelType4LeavesNoEffectAndStays ()
	{
		Constants.levelType = 4;
		GameObject rat = RatScene (new Vector3 (0, 0.5f, 0.5f));
		Run (3);
		Assert.True (Flag (rat, "IsDeath"));
		Assert.Equal (0, Constants.ratKilled);
		Assert.True (rat != null);
	}

	private GameObject Circler (Vector3 position, out Transform first, out Transform second)
	{
		player = Make ("Player", "Player", new Vector3 (0, 0.5f, -30), 1).AddComponent<AttackReceiver> ();
		GameObject route = Make ("Route", "Untagged", new Vector3 (-50, 0, 0));
		// The points get their world positions before parenting, so they stay at z 10 while the
		// route's own transform sits 50 units to -x.
		first = Make ("P1", "Untagged", new Vector3 (0, 0, 10), 0, route).transform;
		second = Make ("P2", "Untagged", new Vector3 (10, 0, 10), 0, route).transform;
		GameObject creature = Make ("Boar", "Untagged", position, 1);
		Body (creature, 1000).constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		creature.AddComponent<Animator> ().SetBool ("IsRun", true);
		creature.AddComponent<NavigateAnimals> ().wayPoint = route;
		return creature;
	}

	private static bool Faces (GameObject creature, Transform point)
	{
		return Vector3.Angle (creature.transform.forward, point.position - creature.transform.position) < 1;
	}

	[Fact]
	public void CreatureCirclesItsWaypointsAndAttacksThePlayer ()
	{
		GameObject creature = Circler (new Vector3 (0, 0, 6), out Transform first, out Transform second);
		Run (dt);
		Assert.True (Faces (creature, first), "the parent is left out");
		// Starting 4 units short of P1 is close enough for the next frame to switch to P2.
		Run (dt);
		Assert.True (Faces (creature, second));
		Assert.True (creature.GetComponent<Rigidbody> ().velocity.z > 0);
		// This spot is about 3.2 units from P2, the last point, so the target wraps back to P1.
		creature.transform.position = new Vector3 (9, 0, 7);
		Run (2 * dt);
		Assert.True (Faces (creature, first), "wraps to the first");

		player.transform.position = creature.transform.position;
		Run (dt);
		Assert.Equal (1, player.attacks);
		Assert.True (Flag (creature, "IsDeath") && !Flag (creature, "IsRun") && !Flag (creature, "IsIdle"));
	}

	[Fact]
	public void CreatureTouchingThePlayerOutsideGameplayDiesWithoutAttacking ()
	{
		GameObject creature = Circler (new Vector3 (0, 0, 6), out _, out _);
		Run (dt);
		Game.ChangeState (GameManager.GameState.MISSIONDESCRIPTION);
		player.transform.position = creature.transform.position;
		Run (dt);
		Assert.Equal (0, player.attacks);
		Assert.True (Flag (creature, "IsDeath"));
	}

	[Fact]
	public void CreatureWalksToItsSpotOnStart ()
	{
		GameObject creature = Spotter ();
		Run (1);
		Assert.Equal (5, creature.transform.position.x, 2);
		Assert.True (Flag (creature, "isWalk") && !Flag (creature, "isIdle"));
	}

	private static GameObject Spotter ()
	{
		GameObject creature = Make ("Deer", "eat", Vector3.zero);
		creature.AddComponent<Animator> ().SetBool ("isIdle", true);
		creature.AddComponent<NavMeshAgent> ().speed = 5;
		creature.AddComponent<AnimalNavigation> ().initialPosition = Make ("Spot", "Untagged", new Vector3 (10, 0, 0));
		return creature;
	}

	[Theory]
	[InlineData (1, 4, false)]
	[InlineData (2, 4, true)]
	[InlineData (2, 3, false)]
	[InlineData (3, 2, false)]
	[InlineData (3, 5, true)]
	public void CreatureRunsToItsSpotOnlyInTheRunningLevels (int episode, int level, bool runs)
	{
		// Of these cases only episode 2 level 4 and episode 3 level 5 run to the spot; the others
		// walk.
		UserPrefs.currentEpisode = episode;
		UserPrefs.currentLevel = level;
		GameObject creature = Spotter ();
		Run (dt);
		Assert.Equal (runs, Flag (creature, "isForwardRun"));
		Assert.Equal (!runs, Flag (creature, "isWalk"));
	}

	private static NavMeshAgent Walker (Vector3 position, bool idle)
	{
		GameObject creature = Make ("Deer", "eat", position, 1);
		Body (creature);
		creature.AddComponent<Animator> ().SetBool ("isIdle", idle);
		NavMeshAgent agent = creature.AddComponent<NavMeshAgent> ();
		agent.speed = 5;
		// The agent's destination lies 20 units ahead in +z, through the gate at z 3, whose setter
		// points to (20, 0, 3).
		agent.SetDestination (new Vector3 (0, 0, 20));
		GameObject gate = Make ("Gate", "Untagged", new Vector3 (0, 0, 3), 1);
		gate.GetComponent<Collider> ().isTrigger = true;
		gate.AddComponent<DestinationSetter> ().nextPoint = Make ("Next", "Untagged", new Vector3 (20, 0, 3));
		return agent;
	}

	[Fact]
	public void TriggerPassesPreyOnToTheNextPoint ()
	{
		NavMeshAgent agent = Walker (Vector3.zero, false);
		Run (2);
		Assert.True (agent.transform.position.x > 5);
	}

	[Theory]
	[InlineData (true, true)]
	[InlineData (false, false)]
	public void TriggerLeavesIdlePreyAndPreyWithTheAgentOff (bool idle, bool agentOn)
	{
		NavMeshAgent agent = Walker (new Vector3 (0, 0, 3), idle);
		// The prey starts inside the gate and spends the first frame idle or with its agent off.
		// Afterwards it must keep its first destination, staying on x 0 and passing z 5.
		agent.enabled = agentOn;
		Run (dt);
		agent.enabled = true;
		Run (1);
		Assert.Equal (0, agent.transform.position.x, 3);
		Assert.True (agent.transform.position.z > 5);
	}
}
