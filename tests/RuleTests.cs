/*
 * Plays the start of the game through Play sessions and checks the rules the jobs rest on. Each
 * test reaches Level01-1 with Level(), then sets states, positions and HP directly on the found
 * Javi, Robin, Thug and Conductor and moves time forward with typed "wait" commands. The asserts
 * read current and last states, Animator flags, positions, velocities and the text the game
 * printed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void ComboTableNeedsAllFourInputsInOrderAndSameBeatInputsRestart()
	{
		Play play = Level();
		// At x 25 the Thug is out of reach, so none of Javi's moves lands on it.
		Thug.transform.position = new Vector3(25, -2, 0);
		// Writing the four inputs straight into the combo list does not count as a combo:
		// CheckSpecial stays false and Javi stays Idle.
		new[] { "Kick", "Punch", "Kick", "Punch" }.CopyTo(Javi.GetComboList(), 0);
		Assert.False(Javi.CheckSpecial());
		Assert.Equal("Idle", Javi.currentState);

		// The two kicks are 0.3 apart. The expected list holds one Kick and four empty slots, so
		// the second press restarted the list rather than adding to it.
		play.Do("wait 1").OnNextBeat("press KickP1").Do("wait 0.3", "press KickP1");
		Assert.Equal(new[] { "Kick", "", "", "", "" }, Javi.GetComboList());
	}

	[Fact]
	public void PunchChainDissipatesWithoutAHitAndRestartsAtTheFirstPunch()
	{
		Play play = Level();
		Thug.transform.position = new Vector3(25, -2, 0);
		Animator animator = Javi.GetComponent<Animator>();
		// Two presses 0.4 apart chain into the second punch. After another 0.4 with no press and
		// no hit, the count drops to 0, and the next press starts again at 1.
		play.Do("press PunchP1", "wait 0.4", "press PunchP1");
		Assert.Equal(2, Javi.punchCount);
		Assert.True(animator.GetBool("Punching2"));
		play.Do("wait 0.4");
		Assert.Equal(0, Javi.punchCount);
		play.Do("press PunchP1");
		Assert.Equal(1, Javi.punchCount);
		Assert.True(animator.GetBool("Punching"));
	}

	[Fact]
	public void HitTypesFollowDamageKnockbackAndAngleWithUpwardKnockback()
	{
		Play play = Level();
		EnemyBase thug = Beside(Thug, 1.2f);
		(int damage, float kb, float angle, string pose)[] hits = {
			(10, 0.1f, 0, "HitLight"), (18, 1, 0, "HitHeavy"), (21, 0.1f, 0, "HitHeavy"), (30, 0.1f, 0, "HitDowned"),
			(10, 1, 45, "HitLightAir"), (25, 1, 45, "HitHeavyAir"), (10, 2, -45, "HitLightAir") };
		// Each row is damage, knockback, angle and the expected pose. For example, 18 damage with
		// knockback 1 and 21 damage with 0.1 both give HitHeavy, 30 gives HitDowned, and a 45
		// angle gives the Air poses. For every row, even the -45 angle, the vertical velocity ends
		// non-negative.
		foreach (var hit in hits) {
			Beside(thug, 1.2f);
			play.Do("wait 0.04");
			HitBy(thug, hit.damage, hit.kb, hit.angle);
			play.Do("wait 0.02");
			Assert.True(Javi.GetComponent<Animator>().GetBool(hit.pose), hit.pose);
			Assert.True(Javi.GetComponent<Rigidbody2D>().velocity.y >= 0);
			// Javi is reset to Idle and given 0.2 between rows, so each hit starts from the same
			// state.
			Javi.Change("Idle");
			play.Do("wait 0.2");
		}
	}

	[Fact]
	public void ChangeRecordsTheLastStateAndEndSwapsBackOrTakesTheQueuedOne()
	{
		Level();
		// Change moves the old state into lastState. End with no queued state swaps current and
		// last. End with a queued state takes it, clears nextState and enables only the matching
		// component.
		Javi.Change("Walk");
		Assert.Equal(("Walk", "Idle"), (Javi.currentState, Javi.lastState));
		Javi.End();
		Assert.Equal(("Idle", "Walk"), (Javi.currentState, Javi.lastState));
		Javi.nextState = "Kick";
		Javi.End();
		Assert.Equal(("Kick", "Idle", null), (Javi.currentState, Javi.lastState, Javi.nextState));
		Assert.True(Javi.GetComponent<PlayerKick>().enabled);
		Assert.False(Javi.GetComponent<PlayerIdle>().enabled);
	}

	[Fact]
	public void ConductorWindowAndOffsetFollowTheBeatFraction()
	{
		Play play = Level();
		Conductor c = Clock;
		c.timingWindow = 0.3;
		// Just after a beat the offset is negative and inside the window. 0.1 later it is outside
		// and reads 0.300000. A further 0.2 brings it back inside with a positive offset.
		play.OnNextBeat("wait 0.02");
		Assert.True(c.isInWindow());
		Assert.StartsWith("-0.2", c.getBeatOffset());
		play.Do("wait 0.1");
		Assert.False(c.isInWindow());
		Assert.Equal("0.300000", c.getBeatOffset());
		play.Do("wait 0.2");
		Assert.True(c.isInWindow());
		Assert.StartsWith("+0.1", c.getBeatOffset());
		// A bar is four beats, so a bar starts when the beat within the bar is 0.
		Assert.Equal(c.getBeatInBar() == 0, c.isBarStart());
		Assert.Equal((int)(c.getCurrentBeat() / 4), c.getCurrentBar());
	}

	[Fact]
	public void SandwichStatesWaitABeatBeforeAndAfterTheirAction()
	{
		Play play = Level();
		EnemyBase thug = Beside(Thug, 3);
		// A Move started just after a beat holds still for 0.3. It has moved by 0.8, then returns
		// to Idle one unit right and one unit up.
		play.OnNextBeat("wait 0.02");
		thug.Change("Move");
		Vector3 start = thug.transform.position;
		play.Do("wait 0.3");
		Assert.Equal(start, thug.transform.position);
		play.Do("wait 0.5");
		Assert.NotEqual(start, thug.transform.position);
		Assert.Equal("Move", thug.currentState);
		play.Do("wait 1");
		Assert.Equal("Idle", thug.currentState);
		Assert.Equal(start + new Vector3(1, 1, 0), thug.transform.position);
	}

	[Fact]
	public void ExitWaitsForEveryEnemyAndSpawnerBeforeLoading()
	{
		Play play = Level();
		// The exit waits for the original Thug and for the spawned clone. Only after the clone
		// dies is "scene Level01-2" printed.
		Thug.Change("Die");
		Javi.transform.position = Find<AreaChange>("Exit").transform.position;
		play.Do("wait 2");
		Assert.DoesNotContain("scene Level01-2", play.Last);
		play.Do("wait 2.5");
		Assert.DoesNotContain("scene Level01-2", play.Last);
		Find<EnemyBase>("Thug(Clone)").Change("Die");
		play.Do("wait 1.2");
		Assert.Contains("scene Level01-2", play.Last);
	}

	[Fact]
	public void SpawnPlacesPlayersBesideTheEntryByItsDirection()
	{
		Level();
		AreaChange entry = Find<AreaChange>("Entry");
		GameObject cam = Object.FindObjectOfType<SpawnController>().gameObject;
		// Facing left from earlier movement changes nothing.
		Javi.transform.rotation = new Quaternion(0, 180, 0, 0);
		(AreaChange.Direction dir, float x, float y)[] places = {
			(AreaChange.Direction.RIGHT, -4.5f, -2), (AreaChange.Direction.LEFT, -7.5f, -2),
			(AreaChange.Direction.UP, -6, 1), (AreaChange.Direction.DOWN, -6, -5) };
		// The expected spots lie around (-6, -2): 1.5 to either side in x, or 3 above or below in
		// y.
		foreach (var place in places) {
			entry.dir = place.dir;
			// The message reruns spawn placement without loading a scene.
			cam.SendMessage("OnLevelWasLoaded");
			Assert.Equal(new Vector3(place.x, place.y, 0), Javi.transform.position);
		}
	}

	[Fact]
	public void GameOverWaitsUntilEveryPlayerIsDead()
	{
		Play play = Level(true);
		GameObject gameOver = Object.FindObjectOfType<UIManager>().transform.FindChild("GameOverCanvas").gameObject;
		// With one player dead, the game-over canvas stays inactive after 5.1. It shows only after
		// the second player dies too.
		Robin.HP = 0;
		Robin.Change("Die");
		play.Do("wait 5.1");
		Assert.False(gameOver.activeSelf);
		Javi.HP = 0;
		Javi.Change("Die");
		play.Do("wait 5.1");
		Assert.True(gameOver.activeSelf);
	}

	[Fact]
	public void EarlyReviveLeavesThePartnerAliveWithNoButtonLater()
	{
		Play play = Level(true);
		Robin.HP = 0;
		Robin.Change("Die");
		Robin.transform.position = Javi.transform.position + new Vector3(1, 0, 0);
		play.Do("wait 0.1");
		// 41 quick presses revive Robin early. Later no Dead flag or revive button is left, and no
		// exception or game over is printed.
		for (int i = 0; i < 41; i++)
			play.Do("press ReviveP1", "wait 0.02");
		Assert.Equal("Idle", Robin.currentState);
		play.Do("wait 6");
		Assert.False(Robin.GetComponent<Animator>().GetBool("Dead"));
		Assert.Null(Robin.transform.FindChild("ReviveButton(Clone)"));
		Assert.DoesNotContain("Exception", play.All);
		Assert.DoesNotContain("GAME OVER", play.All);
	}

	[Fact]
	public void HonourableEnemiesWaitWhileThePlayerIsDownAndBumpedEnemiesMakeSpace()
	{
		Play play = Level();
		EnemyBase thug = Beside(Thug, 1.2f);
		play.Do("wait 0.04");
		// 30 damage downs Javi. The attacking thug then holds its spot while Javi is in GetHit,
		// and its hit lands only after Javi gets up.
		HitBy(thug, 30, 0.1f);
		play.Do("wait 0.1");
		Beside(thug, 3).Change("LightAttack");
		Vector3 at = thug.transform.position;
		play.Do("wait 1.5");
		Assert.Equal("GetHit", Javi.currentState);
		Assert.Equal(at, thug.transform.position);
		play.Do("press PunchP1", "wait 2");
		Assert.True(Javi.HP < 470);

		// A new enemy spawned on the thug's position pushes the thug into MakeSpace within 0.04.
		Object.Instantiate(Object.FindObjectOfType<EnemySpawner>().enemyPrefabToSpawn, thug.transform.position, Quaternion.identity);
		play.Do("wait 0.04");
		Assert.Equal("MakeSpace", thug.currentState);
	}

	[Fact]
	public void DownedEnemiesGetUpAndCorpsesDropACoinWhenKnocked()
	{
		Play play = Level();
		EnemyBase thug = Beside(Thug, 1.2f);
		play.Do("wait 0.04");
		// The running kick downs the thug, which is back in Idle with 70 HP after 2. A kill and
		// one more punch on the corpse leave 4 coins and set it moving.
		Javi.GetComponent<PlayerRunningKick>().Hit(1.2f, 0, 1, 1, 30, 0.5f, 0);
		play.Do("wait 0.04");
		Assert.True(thug.GetComponent<Animator>().GetBool("HitDowned"));
		play.Do("wait 2");
		Assert.Equal(("Idle", 70), (thug.currentState, thug.HP));

		thug.HP = 5;
		Beside(thug, 1.2f);
		play.Do("wait 0.04", "press PunchP1", "wait 0.6");
		Assert.Equal("Die", thug.currentState);
		play.Do("press PunchP1", "wait 0.3");
		Assert.Equal(4, Object.FindObjectsOfType<CoinBounce>().Length);
		Assert.True(thug.GetComponent<Rigidbody2D>().velocity.magnitude > 0);
	}
}
