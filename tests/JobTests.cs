/*
 * Drives the game through whole scenes with Play, which takes typed commands such as "wait 1",
 * "press JumpP1", "hold HorizontalP1 -1", "click Continue" and "show". Each test then checks
 * object state and the text that Play exposes as Last and All. Most tests start from Level(),
 * reached unqualified through the static import of Play along with Javi, Robin, Thug, Clock, Find,
 * Beside and HitBy. The title, story and tutorial tests instead build a new Play from the start.
 * The asserted HP, positions, times and sort orders shift with any change to the game's damage,
 * timing or layout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>One test a job of jobs.md, through the start's scenes and typed commands.</summary>
public class JobTests
{
	[Fact]
	public void BeatClockTicksEveryHalfSecondFlashesTheBeatBoxAndEscapeQuits()
	{
		Play play = Level();
		int beat = Clock.getExactBeat();
		play.Do("wait 1");
		// Two beats in one second means one beat every 0.5 s, and the later half-second timings
		// rest on that tempo.
		Assert.Equal(beat + 2, Clock.getExactBeat());
		play.OnNextBeat("wait 0.02");
		Image beatBox = Find<Image>("BeatBox");
		// Just after a beat the beat box has alpha above 0.7, and 0.3 s later it has dropped below
		// 0.5.
		Assert.True(beatBox.alpha > 0.7f);
		play.Do("wait 0.3");
		Assert.True(beatBox.alpha < 0.5f);
		play.Do("show");
		// The show line must carry every clock field in this order, with the offset printed to six
		// decimals.
		Assert.Matches(@"beat \d+ \(.*\), bar \d+, beat in bar \d, bar start (True|False), in window (True|False), new beat .*, offset [+-]?\d\.\d{6}", play.Last);
		play.OnNextBeat("wait 0.1");
		// 0.1 s after a beat the clock is already out of its window, so the window after a beat
		// closes sooner than that.
		Assert.False(Clock.isInWindow());
		Assert.Contains("quit", play.Do("press Escape").Last);
	}

	[Fact]
	public void MovingWalksRunsAndFacesTheAxis()
	{
		Play play = Level();
		float x = Javi.transform.position.x;
		play.Do("hold HorizontalP1", "wait 0.2");
		Assert.Equal("Walk", Javi.currentState);
		Assert.True(Javi.transform.position.x > x);
		play.Do("release HorizontalP1", "wait 0.1");
		Assert.Equal("Idle", Javi.currentState);
		play.Do("hold HorizontalP1 -1", "hold RunP1", "wait 0.1");
		Assert.Equal("Run", Javi.currentState);
		Assert.Equal(-1f, Javi.Direction());
		// After a release and a wait, a tap followed by a hold of the axis within 0.1 s gives Run
		// facing +1 even though RunP1 is not held.
		play.Do("release RunP1", "release HorizontalP1", "wait 0.5", "press HorizontalP1", "wait 0.1", "hold HorizontalP1", "wait 0.1");
		Assert.Equal("Run", Javi.currentState);
		Assert.Equal(1f, Javi.Direction());
		// One diagonal press from Idle walks.
		play.Do("release HorizontalP1", "wait 0.5", "hold HorizontalP1", "hold VerticalP1", "wait 0.1");
		Assert.Equal("Walk", Javi.currentState);
	}

	[Fact]
	public void JumpingLandsWhereItTookOffOrHigherOnTheLedge()
	{
		Play play = Level();
		Thug.transform.position = new Vector3(25, -2, 0);
		Vector3 start = Javi.transform.position;
		Transform shadow = Javi.transform.FindChild("Shadow");
		play.Do("press JumpP1", "wait 0.2");
		Assert.Equal("Jump", Javi.currentState);
		Assert.True(Javi.transform.position.y > start.y + 1);
		// While Javi is in the air, his Shadow child stays at the take-off height minus 1.25,
		// checked to three decimals.
		Assert.Equal(start.y - 1.25f, shadow.position.y, 3);
		play.Do("wait 0.6");
		Assert.Equal("Idle", Javi.currentState);
		// Vector3 equality allows a distance of only 1e-5, so the landing must come back to the
		// take-off point almost exactly.
		Assert.Equal(start, Javi.transform.position);

		// Walking right into the jump lands on the ledge, heightBoost above the start.
		play.Do("hold HorizontalP1", "wait 0.1", "press JumpP1", "wait 0.6", "release HorizontalP1", "wait 0.1");
		Assert.Equal("Idle", Javi.currentState);
		Assert.Equal(start.y + Object.FindObjectOfType<Ledge>().heightBoost, Javi.transform.position.y, 3);

		// Walking on from the ledge and jumping again ends back at the starting height.
		play.Do("hold HorizontalP1", "press JumpP1", "wait 0.6", "release HorizontalP1", "wait 0.4");
		Assert.Equal("Idle", Javi.currentState);
		Assert.Equal(start.y, Javi.transform.position.y, 3);
	}

	[Fact]
	public void GroundAttacksHitTheEnemyInFrontWithSoundAndText()
	{
		Play play = Level();
		EnemyBase thug = Beside(Thug, 1.2f);
		play.Do("press PunchP1", "wait 0.3");
		Assert.Equal(88, thug.HP);
		Assert.Contains("sound punchSFX", play.Last);
		Assert.Matches("(Pow|Bam)\\(Clone\\): \"(POW|BAM)!\"", play.Last);
		play.Do("wait 0.1", "press PunchP1", "wait 0.3");
		Assert.Equal(76, thug.HP);
		play.Do("wait 0.1", "press PunchP1", "wait 0.2");
		// The third punch is the heavy one: 76 to 51 is 25 damage, against 12 for the second, and
		// it sets HitHeavy.
		Assert.Equal(51, thug.HP);
		Assert.True(thug.GetComponent<Animator>().GetBool("HitHeavy"));

		Beside(thug, 1.2f);
		play.Do("wait 0.6", "press KickP1", "wait 0.3");
		// A kick after the chain does 20 damage, taking the thug from 51 to 31.
		Assert.Equal(31, thug.HP);
		Assert.Contains("sound kickSFX", play.Last);

		thug.HP = 100;
		Beside(thug, 2f);
		// From 100, a punch thrown 0.04 s into a run does 33 (to 67), and a running kick then does
		// 40 (to 27).
		play.Do("wait 1", "hold RunP1", "hold HorizontalP1", "wait 0.04", "press PunchP1", "release HorizontalP1", "release RunP1", "wait 0.4");
		Assert.Equal(67, thug.HP);
		Beside(thug, 2f);
		play.Do("wait 1", "hold RunP1", "hold HorizontalP1", "wait 0.04", "press KickP1", "release HorizontalP1", "release RunP1", "wait 0.4");
		Assert.Equal(27, thug.HP);
	}

	[Fact]
	public void AirAttacksDiveLandAndIdleAfterTheLag()
	{
		Play play = Level();
		Thug.transform.position = new Vector3(25, -2, 0);
		float y = Javi.transform.position.y;
		play.Do("press JumpP1", "wait 0.2", "press PunchP1", "wait 0.3");
		Assert.Equal("JumpPunch", Javi.currentState);
		// A punch 0.2 s into the jump dives back to take-off height within 0.3 s and plays the
		// land sound.
		Assert.Equal(y, Javi.transform.position.y, 3);
		Assert.Contains("sound landSFX", play.Last);
		play.Do("wait 1");
		Assert.Equal("Idle", Javi.currentState);
		play.Do("press JumpP1", "wait 0.2", "press KickP1", "wait 0.1");
		Assert.Equal("JumpKick", Javi.currentState);
	}

	[Fact]
	public void RhythmCombosOnConsecutiveBeatsGiveSpecials()
	{
		Play play = Level();
		Thug.transform.position = new Vector3(25, -2, 0);
		float y = Javi.transform.position.y;
		play.OnNextBeat("press PunchP1").OnNextBeat("press PunchP1");
		// A punch on each of two beats fills the first two of the five combo slots.
		Assert.Equal(new[] { "Punch", "Punch", "", "", "" }, Javi.GetComboList());
		Assert.Contains("Javi/Icon2: shown Punch", play.Last);
		play.OnNextBeat("press PunchP1").OnNextBeat("press JumpP1");
		// Punch, Punch, Punch and then Jump on consecutive beats gives the uppercut. Four kicks
		// give SJavimaki, and Punch, Kick, Punch, Kick gives SCoolFlash.
		Assert.Equal("SUppercut", Javi.currentState);
		Assert.Contains("sound comboSound", play.Last);
		Assert.NotNull(Find<Transform>("ComboEffect(Clone)"));

		play.Do("wait 1.5");
		Assert.Equal(y, Javi.transform.position.y, 3);
		for (int i = 0; i < 4; i++)
			play.OnNextBeat("press KickP1");
		Assert.Equal("SJavimaki", Javi.currentState);

		play.Do("wait 5.5");
		foreach (string button in new[] { "PunchP1", "KickP1", "PunchP1", "KickP1" })
			play.OnNextBeat("press " + button);
		Assert.Equal("SCoolFlash", Javi.currentState);
		play.Do("wait 1.1");
		Assert.Equal("Idle", Javi.currentState);

		play.OnNextBeat("press PunchP1").OnNextBeat("wait 0.02").OnNextBeat("press PunchP1");
		// A beat that passes without a press breaks the chain, so the later punch starts a new
		// list holding only itself.
		Assert.Equal(new[] { "Punch", "", "", "", "" }, Javi.GetComboList());

		// Killed during the flash's recovery lag, he stays dead.
		play.Do("wait 1");
		foreach (string button in new[] { "PunchP1", "KickP1", "PunchP1", "KickP1" })
			play.OnNextBeat("press " + button);
		Assert.Equal("SCoolFlash", Javi.currentState);
		Javi.HP = 1;
		play.Do("wait 0.3");
		HitBy(Beside(Thug, 1.2f), 10, 0.1f);
		play.Do("wait 1");
		Assert.Equal("Die", Javi.currentState);
	}

	[Fact]
	public void TakingHitsReactsByTypeAndDownedPlayersGetUpOnAButton()
	{
		Play play = Level();
		EnemyBase thug = Beside(Thug, 1.2f);
		play.Do("wait 0.04");
		HitBy(thug, 10, 0.1f);
		play.Do("wait 0.04");
		Assert.Equal("GetHit", Javi.currentState);
		Assert.True(Javi.GetComponent<Animator>().GetBool("HitLight"));
		// A light hit of 10 takes Javi from 500 to 490, and he is back to Idle within 0.44 s.
		Assert.Equal(490, Javi.HP);
		play.Do("wait 0.4");
		Assert.Equal("Idle", Javi.currentState);

		// The thug's heavy attack launches the player up and away; he lands downed.
		float x = Javi.transform.position.x, y = Javi.transform.position.y;
		Beside(thug, 1.2f).Change("HeavyAttack");
		// Waits at most 100 steps of 0.02 s, two seconds in all, for the heavy attack to land,
		// then one step more to see Javi lifted.
		for (int i = 0; i < 100 && Javi.currentState != "GetHit"; i++)
			play.Do("wait 0.02");
		play.Do("wait 0.02");
		Assert.True(Javi.transform.position.y > y);
		play.Do("wait 0.1");
		Assert.True(Javi.GetComponent<Animator>().GetBool("HitDowned"));
		play.Do("wait 2");
		// Still downed two seconds later: the heavy hit took 24 (490 to 466) and knocked Javi to a
		// lower x. A single KickP1 press stands him up.
		Assert.Equal(("GetHit", 466), (Javi.currentState, Javi.HP));
		Assert.True(Javi.transform.position.x < x);
		play.Do("press KickP1", "wait 0.4");
		Assert.Equal("Idle", Javi.currentState);

		Javi.HP = 105;
		Beside(thug, 1.2f);
		play.Do("wait 0.04");
		HitBy(thug, 10, 0.1f);
		play.Do("wait 0.5");
		// With 105 HP, the 10-damage hit leaves 95, and within half a second the speech box shows
		// one of these lines.
		Assert.Matches("Javi/SpeechBox: \"(I'm|I wanna|Watch|I need)", play.Last);
	}

	[Fact]
	public void DyingShowsSpiritButtonAndGameOverThenContinueOrTitle()
	{
		Play play = Level();
		Javi.AddCoin();
		Javi.AddCoin();
		Javi.AddCoin();
		Javi.HP = 10;
		EnemyBase thug = Beside(Thug, 1.2f);
		play.Do("wait 0.04");
		HitBy(thug, 30, 0.1f);
		play.Do("wait 0.1");
		Assert.Equal("Die", Javi.currentState);
		Transform spirit = Javi.transform.FindChild("Spirit(Clone)");
		float y = spirit.position.y;
		// Around 1 s after death the spirit is drawn but the revive button is not. By 3 s the
		// spirit has risen and the button sits on Javi.
		play.Do("wait 0.9", "show");
		Assert.Contains("sprite Javi/Spirit(Clone) at", play.Last);
		Assert.DoesNotContain("ReviveButton", play.Last);
		play.Do("wait 2", "show");
		Assert.True(spirit.position.y > y);
		// The position is compared as text from Vector3.ToString, one decimal per axis, such as
		// (1.0, -2.0, 0.0). The sorting order int.MaxValue puts the button above every other
		// renderer.
		Assert.Contains("sprite Javi/ReviveButton(Clone) at " + Javi.transform.position + ", order " + int.MaxValue, play.Last);
		play.Do("wait 2.1");
		// The game-over text is up 5.1 s after the killing hit (0.1 + 0.9 + 2 + 2.1).
		Assert.Contains("GameManager/GameOverText: \"GAME OVER", play.Last);
		play.Do("click Continue", "wait 0.1");
		Assert.Contains("scene Level01-1", play.Last);
		Assert.Equal(("Idle", 500), (Javi.currentState, Javi.HP));
		// Three coins held before the death read 1 after Continue.
		Assert.Equal("1", Javi.transform.FindChild("StatusCanvas/CoinText").GetComponent<Text>().text);

		Javi.HP = 0;
		Javi.Change("Die");
		// A second death, forced without a hit, followed by GoTitle after 5.1 s, leaves the level,
		// and the player is gone.
		play.Do("wait 5.1", "click GoTitle", "wait 0.1");
		Assert.Contains("scene TitleScreen", play.Last);
		Assert.Null(Javi);
	}

	[Fact]
	public void PartnerRevivesADeadPlayerByMashingNearTheBody()
	{
		Play play = Level(true);
		Robin.AddCoin();
		Robin.AddCoin();
		Robin.HP = 0;
		Robin.Change("Die");
		Robin.transform.position = Javi.transform.position + new Vector3(1, 0, 0);
		// After 2.6 s, a ReviveP1 press one unit from the body puts Javi in Revive, and forty more
		// presses 0.1 s apart finish it.
		play.Do("wait 2.6", "press ReviveP1");
		Assert.Equal("Revive", Javi.currentState);
		for (int i = 0; i < 40; i++)
			play.Do("wait 0.1", "press ReviveP1");
		Assert.Equal("Idle", Javi.currentState);
		play.Do("wait 0.1");
		// Robin comes back Idle with 500 HP, his two coins reduced to 1, and his revive button
		// removed.
		Assert.Equal(("Idle", 500), (Robin.currentState, Robin.HP));
		Assert.Equal("1", Robin.transform.FindChild("StatusCanvas/CoinText").GetComponent<Text>().text);
		Assert.Null(Robin.transform.FindChild("ReviveButton(Clone)"));

		// Once revived, more mashing neither heals the partner nor halves his coins again.
		Robin.HP = 300;
		for (int i = 0; i < 40; i++)
			play.Do("wait 0.1", "press ReviveP1");
		Assert.True(Robin.HP <= 300);
		Assert.Equal("1", Robin.transform.FindChild("StatusCanvas/CoinText").GetComponent<Text>().text);
	}

	[Fact]
	public void PauseStopsGameTimeAndShowsThePauseCanvas()
	{
		Play play = Level();
		play.Do("press Pause");
		float t = Time.time;
		play.Do("wait 1");
		// Time.time is read after the pause press, so a full second of waiting must leave it
		// unchanged.
		Assert.Equal(t, Time.time);
		Assert.Contains("GameManager/PauseText: \"PAUSED\"", play.All);
		play.Do("press Pause", "wait 1");
		// After unpausing, at least 0.9 s of the 1 s wait must reach game time.
		Assert.True(Time.time > t + 0.9f);
		Assert.Contains("PauseText: hidden", play.Last);
	}

	[Fact]
	public void EnemiesIdleOnScreenThenActAttackAndDieWithCoins()
	{
		Play play = Level();
		play.Do("wait 3");
		Assert.Matches("Thug: (Approach|Circle|Move)", play.Last);
		EnemyBase thug = Beside(Thug, 0.8f);
		play.Do("wait 4");
		// Left 0.8 from Javi for 4 s, the thug attacks and takes his HP below 500.
		Assert.Matches("Thug: (LightAttack|HeavyAttack)", play.Last);
		Assert.True(Javi.HP < 500);

		thug = Beside(Thug, 1.2f);
		thug.HP = 5;
		play.Do("wait 0.3", "press PunchP1", "wait 0.3");
		Assert.Equal("Die", thug.currentState);
		// A thug with 5 HP dies to one punch and drops three coins.
		Assert.Equal(3, Object.FindObjectsOfType<CoinBounce>().Length);
		play.Do("show");
		// Split yields one more piece than there are matches, hence the minus 1 when counting the
		// three coin sprites.
		Assert.Equal(3, play.Last.Split("sprite CoinGold(Clone) at").Length - 1);
	}

	[Fact]
	public void CoinsBounceAndCountWhenWalkedOver()
	{
		Play play = Level();
		GameObject coin = Object.Instantiate(Resources.Load("World Elements/CoinGold"), Javi.transform.position + new Vector3(2, 0, 0), Quaternion.identity) as GameObject;
		play.Do("wait 0.3");
		// Spawned 2 units to the right of Javi, the coin has left y -2 within 0.3 s.
		Assert.NotEqual(-2f, coin.transform.position.y);
		play.Do("hold HorizontalP1", "wait 0.5", "release HorizontalP1");
		Assert.Contains("sound coinCollectSFX", play.Last);
		Assert.Contains("Javi/CoinText: \"1\"", play.Last);

		GameObject wallCoin = Object.Instantiate(Resources.Load("World Elements/CoinGold"), new Vector3(-10.4f, -2, 0), Quaternion.identity) as GameObject;
		wallCoin.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
		play.Do("wait 0.2");
		// The engine's Rigidbody2D only adds gravity and drag, neither of which can turn velocity
		// round. The positive x velocity must therefore come from game code sending the coin back
		// near x -10.4.
		Assert.True(wallCoin.GetComponent<Rigidbody2D>().velocity.x > 0);
	}

	[Fact]
	public void LevelFlowSpawnsClearsAndExitsToTheEnding()
	{
		Play play = Level();
		play.Do("wait 4.5");
		Assert.Contains("Thug(Clone): Idle", play.Last);
		GameObject dontGo = Find<Image>("DontGo").gameObject;
		Assert.True(dontGo.activeSelf);
		foreach (EnemyBase enemy in Object.FindObjectsOfType<EnemyBase>())
			enemy.Change("Die");
		play.Do("wait 1.1");
		// With every enemy dead, DontGo is hidden and the go sound plays within 1.1 s.
		Assert.False(dontGo.activeSelf);
		Assert.Contains("sound goSFX", play.Last);
		PlayerBase javi = Javi;
		javi.transform.position = Find<AreaChange>("Entry").transform.position;
		play.Do("wait 1.1");
		Assert.DoesNotContain("couldn't be loaded", play.Last);
		Camera cam = Object.FindObjectOfType<Camera>();
		javi.transform.position = Find<AreaChange>("Exit").transform.position;
		play.Do("wait 1.2");
		Assert.Contains("scene Level01-2", play.Last);
		// Exit loads Level01-2 with Javi at x -4.5 (written as -6 + 1 + 0.5) and the camera at
		// (-6, 0, -10).
		Assert.Equal(-6 + 1 + 0.5f, javi.transform.position.x, 3);
		Assert.Equal(new Vector3(-6, 0, -10), cam.transform.position);
		// On Level01-2 a ReviveP1 press returns to the title, and both the player and the clock
		// are gone.
		play.Do("press ReviveP1", "wait 0.1");
		Assert.Contains("scene TitleScreen", play.Last);
		Assert.Null(Javi);
		Assert.Null(Clock);
	}

	[Fact]
	public void CameraFollowsInsideTheConstrainerAndBackgroundsMove()
	{
		Play play = Level();
		Thug.transform.position = new Vector3(25, -2, 0);
		Camera cam = Object.FindObjectOfType<Camera>();
		float camX = cam.transform.position.x, skyX = Find<Parallax>("Sky").transform.position.x, cloudX = Find<Transform>("Clouds").position.x;
		play.Do("show");
		// The show list puts the crate, at order 220, ahead of the three background sprites, which
		// may come in any order among themselves.
		Assert.Matches("sprite Crate at .*, order 220\n(sprite (Sky|Clouds|Skyline) at .*\n){3}", play.Last);
		play.Do("hold RunP1", "hold HorizontalP1", "wait 1.5");
		// Running right for 1.5 s carries the camera more than 2 units. The sky follows to the
		// right while the clouds drift left.
		Assert.True(cam.transform.position.x > camX + 2);
		Assert.True(Find<Parallax>("Sky").transform.position.x > skyX);
		Assert.True(Find<Transform>("Clouds").position.x < cloudX);
		play.Do("wait 4");
		// 8.89 is the half view width at the default orthographicSize 5 on the fixed 1280 by 720
		// view: 5 × 1280 / 720 ≈ 8.89. So the view's right edge must stay within 34.2.
		Assert.True(cam.transform.position.x + 8.89f <= 34.2f);
		// The skyline, once off screen, moves on past its place by twice its width.
		Assert.Contains("sprite Skyline at (15.9, 1.0, 0.0)", play.Do("show").Last);
	}

	[Fact]
	public void TitleSplashesLiftsTheCoverAndOpensOverlays()
	{
		Play play = new Play("wait 3");
		Assert.Contains("Canvas/Splash: shown", play.All);
		Assert.False(Object.FindObjectOfType<EventSystem>().enabled);
		play.Do("wait 15");
		// 18 s in (3 + 15), the black cover is gone.
		Assert.Contains("Canvas/Black: hidden", play.All);
		play.Do("click GoControls", "wait 0.1");
		Assert.Contains("Canvas/Controls: shown", play.Last);
		// The EventSystem sends OnMove only on a frame where an axis turns non-zero, so each press
		// is one move. The first press keeps Controls open and the second closes it.
		play.Do("press Horizontal", "wait 0.1");
		Assert.True(Find<Image>("Controls").gameObject.activeSelf);
		play.Do("press Horizontal", "wait 0.1");
		Assert.Contains("Canvas/Controls: hidden", play.Last);
		play.Do("press Vertical");
		Assert.Contains("sound sfx", play.Last);
		play.Do("click GoPlayPTwo", "wait 0.1");
		Assert.Contains("scene InitialLoad-TwoPlayer", play.Last);
	}

	[Fact]
	public void StoryHidesPlayersFadesPicturesAndGoesOnByItself()
	{
		Play play = new Play("wait 10", "click GoPlayPOne", "wait 4");
		Assert.Null(Javi);
		Assert.Contains("Story/StoryPicture1: shown", play.All);
		play.Do("wait 8");
		Assert.Contains("Story/StoryPicture1: hidden", play.Last);
		Assert.Contains("Story/StoryPicture2: shown", play.Last);
		Assert.Contains("Story/SkipText: \"Press 'B'", play.Last);
		play.Do("wait 14");
		// Left alone, the story reaches Tutorial 26 s after the click (4 + 8 + 14).
		Assert.Contains("scene Tutorial", play.Last);
		Assert.NotNull(Javi);
	}

	[Fact]
	public void TutorialShowsLinesAndWaitsForThreeUppercuts()
	{
		Play play = new Play("wait 10", "click GoPlayPOne", "wait 1", "press ReviveP1", "wait 34");
		Assert.Contains("Tutorial/ControlImage: shown", play.All);
		Assert.Contains("Tutorial/ControlImage: hidden", play.All);
		play.Do("wait 58");
		Assert.Contains("Let's try it.", play.Last);
		play.Do("wait 8");
		// Eight seconds after "Let's try it." the scene is still Tutorial, so it does not go on
		// before the uppercuts.
		Assert.Equal("Tutorial", World.Scenes[Application.loadedLevel]);
		string[] cheers = { "Cool! Let's try one more time.", "Cool! Cool! Let's try one last time.", "Cool! Cool! Cool!" };
		for (int i = 0; i < cheers.Length; i++) {
			// Three punches and a jump on consecutive beats make one uppercut, and each round's
			// cheer is checked 6 s later.
			foreach (string button in new[] { "PunchP1", "PunchP1", "PunchP1", "JumpP1" })
				play.OnNextBeat("press " + button);
			play.Do("wait 6");
			// The first two cheers hold until the next uppercut; the last moves on.
			Assert.Equal(i < 2, Find<Text>("TutorialText").text.Replace("\n", " ").StartsWith(cheers[i]));
			Assert.Contains(cheers[i], play.All);
		}
		play.Do("wait 12");
		Assert.Contains("scene Level01-1", play.Last);

		// The skip button works while the tutorial waits for the first uppercut.
		play = new Play("wait 10", "click GoPlayPOne", "wait 1", "press ReviveP1", "wait 86");
		// At 86 s, which is 14 s earlier than the 34 + 58 + 8 of the first run, the latest text
		// ends with "to the beat."
		Assert.EndsWith("to the beat.\"\n", play.All);
		Assert.Contains("scene Level01-1", play.Do("press ReviveP1", "wait 0.1").Last);
	}

	[Fact]
	public void SmallPartsBubbleFadeSortAndBlink()
	{
		Play play = Level();
		SpeechBubble.Speak(Javi.gameObject, "Hi");
		SpeechBubble.Speak(Javi.gameObject, "Hello");
		play.Do("wait 0.02");
		// Speaking again replaces the bubble, so only one remains, and that one is gone 0.32 s
		// later.
		Assert.Single(Javi.GetComponentsInChildren<SpeechBubble>());
		play.Do("wait 0.3");
		Assert.Empty(Javi.GetComponentsInChildren<SpeechBubble>());
		Assert.Equal(200, Javi.GetComponent<SpriteRenderer>().sortingOrder);
		// Worked through: (-3 + 1.3) × 100 - 50 = -220, and casting and negating gives 220. The
		// camera test's show list also matches the crate at order 220.
		Assert.Equal(-(int)((-3 + 1.3f) * 100 - 50), Find<SpriteRenderer>("Crate").sortingOrder);
		Assert.False(Find<SpriteRenderer>("Entry").enabled);
		Text name = Find<Text>("NameText");
		bool shown = name.enabled;
		play.Do("wait 0.22");
		// The name text blinks: within 0.22 s its enabled flag has flipped.
		Assert.NotEqual(shown, name.enabled);
	}

	[Fact]
	public void EnemyHelpersFindPlayersAndEnemiesAndMove()
	{
		Play play = Level();
		EnemyBase thug = Beside(Thug, 3);
		EnemyIdle idle = thug.GetComponent<EnemyIdle>();
		Assert.Same(Javi.gameObject, idle.NearestPlayer());
		Assert.Same(thug.gameObject, idle.NearestEnemy());
		Assert.Same(Javi.gameObject, idle.Furthest(typeof(PlayerBase)));
		Assert.Contains(thug.gameObject, idle.Nearby(0.5f));
		// Nearby(0.5) holds the thug itself but not Javi, who is 3 away.
		Assert.DoesNotContain(Javi.gameObject, idle.Nearby(0.5f));
		idle.FaceOpponent();
		Assert.Equal(-1f, thug.Direction());

		int circleCalls = 1;
		while (!idle.Circle(Javi.gameObject, 90) && circleCalls < 10)
			circleCalls++;
		// Circle by 90 reports true on its fourth call, keeping the thug 3 from Javi and still
		// facing -1.
		Assert.Equal(4, circleCalls);
		Assert.Equal(3, Vector3.Distance(thug.transform.position, Javi.transform.position), 3);
		Assert.Equal(-1f, thug.Direction());
		Assert.False(idle.Approach(Javi.gameObject, 1));
		// One Approach call with 1 closes the distance from 3 to 2 and still reports false.
		Assert.Equal(2, Vector3.Distance(thug.transform.position, Javi.transform.position), 3);
		Assert.False(idle.Move(0, 0));
		// Move reports false while on the way and true once the thug has arrived, so the thug ends
		// at (0, 0) within Vector3's 1e-5 tolerance.
		while (!idle.Move(0, 0)) {
		}
		Assert.Equal(Vector3.zero, thug.transform.position);
	}
}
