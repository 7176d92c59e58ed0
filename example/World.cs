/*
 * Builds the whole game world in code and registers it with the engine. Register first makes a set
 * of persistent, inactive prefabs and keeps them in static fields, then registers one builder per
 * scene name; the engine calls a builder each time its scene loads. Builders hand those shared
 * prefabs to the player, enemy and spawner components they set up. Each object is made by small
 * helpers that position it, attach components and fill their fields, with sprites, colliders,
 * texts, images and silent clips named after the object or field that uses them.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: the scenes, prefabs and animator controllers that the scripts look up, built in
/// code with blank placeholder art and clips named after their fields.
/// </summary>
public static class World
{
	/// <summary>
	/// A scene's build index is its position here, and the builders at the same positions in
	/// Register must line up with it; the host prints the scene name by indexing this array with
	/// Application.loadedLevel.
	/// </summary>
	public static readonly string[] Scenes = { "TitleScreen", "InitialLoad-OnePlayer", "InitialLoad-TwoPlayer", "Tutorial", "Level01-1", "Level01-2" };

	/// <summary>
	/// Filled once by MakePrefabs and shared by every scene built afterwards, so each player and
	/// spawned enemy points at the same prefab objects.
	/// </summary>
	static GameObject enemy, spark, comboEffect, flash, spirit, reviveButton;
	static GameObject[] attackTexts;

	public static void Register()
	{
		// Prefabs must exist before any builder runs, because Player, Enemy and Level1 read these
		// static fields when the scene is built.
		MakePrefabs();
		// Index 1 builds one player and index 2 builds two; a builder added or moved here must
		// move with its name in Scenes.
		Action[] builders = { TitleScreen, () => InitialLoad(false), () => InitialLoad(true), Tutorial, Level1, Level2 };
		for (int i = 0; i < Scenes.Length; i++)
			Engine.AddScene(Scenes[i], builders[i]);
	}

	static void TitleScreen()
	{
		// Obj places objects at z 0, so the camera is moved back to z -10 afterwards.
		Add<Camera>(Obj("Main Camera", null, 0, 0)).transform.position = new Vector3(0, 0, -10);
		GameObject canvas = Obj("Canvas");
		Add<AudioSource>(canvas);
		Add<TitleManager>(canvas, t => {
			t.splashImage = Picture("Splash", canvas.transform);
			t.blackImage = Picture("Black", canvas.transform);
			t.controlsImage = Picture("Controls", canvas.transform, false);
			t.creditsImage = Picture("Credits", canvas.transform, false);
		});
		GameObject play = Label("PlayButton", canvas.transform, "1 Player / 2 Players / Controls / Credits").gameObject;
		Add<ButtonSelectSound>(play, b => {
			b.sfx = Clip("sfx");
			b.audioSourceObject = canvas;
		});
		// The play label becomes the event system's selected object; setup runs right after
		// AddComponent, so play already exists.
		Add<EventSystem>(Obj("EventSystem"), e => e.SetSelectedGameObject(play));
	}

	static void InitialLoad(bool twoPlayers)
	{
		GameObject manager = Obj("GameManager");
		GameObject conductor = Obj("Conductor", manager.transform);
		Add<AudioSource>(conductor);
		Add<Conductor>(conductor);
		// The host's report skips images named BeatBox, so this one never appears in the per-frame
		// output.
		Picture("BeatBox", Obj("BeatBoxCanvas", conductor.transform).transform);
		GameObject cam = Obj("Main Camera", manager.transform);
		cam.transform.position = new Vector3(0, 0, -10);
		Add<Camera>(cam);
		Add<SpawnController>(cam);
		GameObject ui = Obj("UI", manager.transform);
		Add<AudioSource>(ui);
		Add<UIManager>(ui, u => {
			u.continueSFX = Clip("continueSFX");
			u.titleSFX = Clip("titleSFX");
			u.pauseSFX = Clip("pauseSFX");
		});
		// Both canvases start inactive, so their texts are hidden until something activates them.
		Label("PauseText", Obj("PauseCanvas", ui.transform, active: false).transform, "PAUSED");
		Label("GameOverText", Obj("GameOverCanvas", ui.transform, active: false).transform, "GAME OVER - Continue or GoTitle");
		Add<EventSystem>(Obj("EventSystem", manager.transform));
		// Player one stands at x -1, and in the two-player build player two stands at x 1.
		Player("Javi", "P1", -1);
		if (twoPlayers)
			Player("Robin", "P2", 1);
		Constrainer(0, 0, 30, 12);
		// The opening story leads to the Tutorial scene and leaves persistent objects in place.
		Story("Story", "Tutorial", false);
	}

	static void Tutorial()
	{
		Constrainer(0, 0, 30, 12);
		GameObject tutorial = Obj("Tutorial");
		Add<TutorialManager>(tutorial, m => {
			m.tutorialText = Label("TutorialText", tutorial.transform, string.Empty);
			m.controlImage = Picture("ControlImage", tutorial.transform, false);
			m.skipText = Label("SkipText", tutorial.transform, "Press 'B' button or ';' on keyboard to skip");
		});
	}

	static void Level1()
	{
		// A 44 by 10 area centred at x 12 spans x from -10 to 34, which holds the entry at -6 and
		// the exit at 30.
		Constrainer(12, 0, 44, 10);
		Area("Entry", -6, 0, null, false);
		// Only the exit has a destination and requires enemies to be killed before it leads on.
		Area("Exit", 30, 0, "Level01-2", true);
		Enemy(Obj("Thug", null, 1, -2));
		Add<EnemySpawner>(Obj("Spawner", null, 6, -2), s => {
			Draw(s.gameObject, 1, 2);
			// The spawner gets the inactive enemy prefab made in MakePrefabs, not the Thug placed
			// in this scene.
			s.enemyPrefabToSpawn = enemy.GetComponent<EnemyBase>();
			s.spawnInitialDelay = 5;
		});
		GameObject sign = Obj("Sign", null, 4, 3);
		Add<AudioSource>(sign, a => a.clip = Clip("goSFX"));
		Add<KillToProceed>(sign, k => k.canGoRight = true);
		// DontGo starts shown and GoRight starts hidden.
		Picture("DontGo", sign.transform);
		Picture("GoRight", sign.transform, false);
		GameObject ledge = Obj("Ledge", null, -2.5f, -3);
		ledge.tag = "Ledge";
		Add<Ledge>(ledge);
		Box(ledge, 1, 2.5f, true);
		GameObject wall = Obj("Wall", null, -11, 0);
		// The stub's NameToLayer hands out a number the first time a name is asked for, so Walls
		// gets the same number on every later call.
		wall.layer = LayerMask.NameToLayer("Walls");
		Box(wall, 1, 10, false);
		Add<PropRenderer>(Draw(Obj("Crate", null, 8, -3), 1, 1).gameObject);
		Add<Parallax>(Draw(Obj("Sky", null, 0, 2), 20, 6).gameObject, p => p.xSpeed = 0.5f);
		Add<MovePositionLoop>(Draw(Obj("Clouds", null, 0, 4), 4, 1).gameObject, m => {
			m.horizontalLoop = true;
			m.goLeft = true;
			m.speed = 0.01f;
		});
		Add<BGMovement>(Draw(Obj("Skyline", null, 4, 1), 6, 3).gameObject, b => b.width = 6);
		GameObject title = Obj("LevelTitle", null, 0, 3);
		Add<MapTextBlink>(title);
		Label("NameText", title.transform, "Stage 1-1");
	}

	static void Level2()
	{
		Constrainer(0, 0, 30, 10);
		Area("Entry", -6, 0, null, false);
		// The ending returns to the title and deletes persistent objects, unlike the opening
		// story.
		Story("Ending", "TitleScreen", true);
	}

	static void Story(string name, string nextScene, bool deletePersistentGameObjects)
	{
		GameObject story = Obj(name);
		Add<StoryManager>(story, s => {
			s.nextScene = nextScene;
			s.deletePersistentGameObjects = deletePersistentGameObjects;
			// Exactly three pictures per story, named after the story, such as StoryPicture1 to
			// StoryPicture3.
			s.storyImage = new[] { Picture(name + "Picture1", story.transform), Picture(name + "Picture2", story.transform), Picture(name + "Picture3", story.transform) };
			s.skipText = Label("SkipText", story.transform, string.Empty);
		});
	}

	/// <summary>
	/// The camera bounds are a trigger box of width w and height h centred at x, y; the component
	/// is attached to the box's object.
	/// </summary>
	static void Constrainer(float x, float y, float w, float h) => Add<CameraConstrainer>(Box(Obj("CameraConstrainer", null, x, y), w, h, true).gameObject);

	static void Area(string name, float x, int id, string destination, bool killEnemiesToProgress)
	{
		// Every area stands at y -2, the same height the players start at.
		GameObject area = Obj(name, null, x, -2);
		Draw(area, 1, 2);
		// Nothing leaves through an entry, so only an area with a destination has a trigger box.
		if (destination != null)
			Box(area, 1, 2, true);
		Add<HideMe>(area);
		Add<AreaChange>(area, a => {
			a.ID = id;
			a.Destination = destination ?? string.Empty;
			a.killEnemiesToProgress = killEnemiesToProgress;
		});
	}

	static void Player(string name, string suffix, float x)
	{
		GameObject p = Obj(name, null, x, -2);
		p.tag = "Player";
		p.layer = LayerMask.NameToLayer("Player");
		// Idle is put first by Controller and has no parameter, so the stub animator falls back to
		// it whenever no state's bool is true; each other state is chosen by the bool of its own
		// name.
		Add<Animator>(p, a => a.runtimeAnimatorController = Controller(
			Anim("HitLight", 0.3f, null, true), Anim("HitHeavy", 0.5f), Anim("HitGetUp", 0.3f, null, true),
			Anim("Punching", 0.3f, "punchOneHit", true), Anim("Punching2", 0.3f, "punchTwoHit", true),
			Anim("Punching3", 0.4f, "punchThreeHit", true), Anim("Kicking", 0.35f, "kickHit", true),
			Anim("RunningPunch", 0.4f, "runningPunchHit", true), Anim("RunningKick", 0.4f, "runningKickHit", true),
			Anim("Uppercut", 0.6f, "uppercutHit")));
		Add<AudioSource>(p);
		Add<Rigidbody2D>(p, b => b.gravityScale = 0);
		Box(p, 1, 1, false);
		Draw(p, 1, 2);
		Add<FollowCam>(p);
		// Height rises from 0 to 1 at 0.3 s, comes back to 0 at 0.6 s and then falls linearly to
		// -6 at 2.4 s.
		AnimationCurve jumpCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1), new Keyframe(0.6f, 0), new Keyframe(2.4f, -6));
		// All state components start disabled.
		Off<PlayerIdle>(p);
		Off<PlayerWalk>(p, s => { s.speedX = 0.1f; s.speedY = 0.06f; });
		Off<PlayerRun>(p, s => { s.speedX = 0.2f; s.speedY = 0.1f; });
		Off<PlayerJump>(p, s => { s.jumpHeight = 2; s.jumpCurve = jumpCurve; s.moveSpeed = 0.05f; s.jumpSFX = Clip("jumpSFX"); s.landSFX = Clip("landSFX"); });
		Off<PlayerPunch>(p, s => { s.punchSFX = Clips("punchSFX"); s.missSFX = Clips("missSFX"); s.attackParticleText = attackTexts; });
		Off<PlayerKick>(p, s => { s.kickSFX = Clips("kickSFX"); s.missSFX = Clips("missSFX"); s.attackParticleText = attackTexts; });
		Off<PlayerRunningPunch>(p, s => { s.punchSFX = Clips("punchSFX"); s.missSFX = Clips("missSFX"); s.attackParticleText = attackTexts; });
		Off<PlayerRunningKick>(p, s => { s.kickSFX = Clips("kickSFX"); s.missSFX = Clips("missSFX"); s.attackParticleText = attackTexts; });
		Off<PlayerJumpPunch>(p, s => JumpAttack(s));
		Off<PlayerJumpKick>(p, s => JumpAttack(s));
		// The uppercut takes one attack text, the first, where the other attacks take the whole
		// array.
		Off<PlayerSUppercut>(p, s => { s.jumpHeight = 2; s.jumpCurve = jumpCurve; s.landSFX = Clip("landSFX"); s.uppercutSFX = Clips("uppercutSFX"); s.attackParticleText = attackTexts[0]; });
		Off<PlayerSJavimaki>(p, s => { s.speedX = 0.1f; s.speedY = 0.06f; s.hitSFX = Clips("hitSFX"); s.wooshSFX = Clips("wooshSFX"); s.attackParticleText = attackTexts; });
		Off<PlayerSCoolFlash>(p, s => { s.flashEffect = flash; s.flashSFX = Clip("flashSFX"); });
		Off<PlayerGetHit>(p, s => s.damageThreshold = 20);
		Off<PlayerDie>(p, s => { s.spirit = spirit; s.revivalButton = reviveButton; });
		Off<PlayerRevive>(p, s => s.reviveSFX = Clip("reviveSFX"));
		Add<PlayerBase>(p, b => {
			b.prefix = "Player";
			b.HP = 500;
			b.inputSuffix = suffix;
			b.comboEffect = comboEffect;
			b.comboSound = Clip("comboSound");
		});
		// The shadow is a child 1.25 below its owner; only the player's shadow gets the Player
		// tag, a trigger box and a Shadow component.
		GameObject shadow = ShadowOf(p);
		shadow.tag = "Player";
		Box(shadow, 0.8f, 0.3f, true);
		Add<Shadow>(shadow);
		GameObject combo = Obj("Combo UI", p.transform, 0, 1.5f);
		Add<RectTransform>(combo);
		// Sprite order is Empty, Punch, Kick, Jump, Run.
		Add<ComboDisplay>(combo, c => c.sprites = new[] { Art("Empty"), Art("Punch"), Art("Kick"), Art("Jump"), Art("Run") });
		GameObject icons = Obj("Icons", combo.transform);
		// Four icons at x -1.5, -0.5, 0.5 and 1.5; fading alpha to 0 over zero time hides them at
		// once, and the host treats alpha under 0.01 as hidden.
		for (int i = 1; i <= 4; i++) {
			GameObject icon = Obj("Icon" + i, icons.transform, i - 2.5f, 0);
			Add<RectTransform>(icon);
			Add<Image>(icon).CrossFadeAlpha(0, 0, true);
		}
		Label("CoinText", Obj("StatusCanvas", p.transform, 0, 2).transform, "0");
	}

	static void JumpAttack(PlayerJumpAttack s)
	{
		s.hitSFX = Clips("hitSFX");
		s.missSFX = Clips("missSFX");
		s.landSFX = Clip("landSFX");
		s.attackParticleText = attackTexts;
	}

	static GameObject Enemy(GameObject e)
	{
		// One array is shared by every state below, so each gets the same line.
		string[] says = { "You'll never see those shades again!" };
		e.tag = "Enemy";
		e.layer = LayerMask.NameToLayer("Entities");
		Add<Animator>(e, a => a.runtimeAnimatorController = Controller(
			Anim("HitLight", 0.3f, null, true), Anim("HitHeavy", 0.5f), Anim("HitGetUp", 0.3f, null, true)));
		Add<AudioSource>(e);
		Add<Rigidbody2D>(e, b => b.gravityScale = 0);
		Box(e, 1, 1, false);
		Draw(e, 1, 2);
		Off<EnemyIdle>(e, s => {
			s.actions = new[] { "Approach", "Circle", "Move" };
			s.spaceInvadedActions = new[] { "LightAttack", "HeavyAttack" };
		});
		Off<EnemyApproach>(e, s => s.flavourText = says);
		Off<EnemyCircle>(e, s => s.flavourText = says);
		Off<EnemyMove>(e);
		Off<EnemyMakeSpace>(e);
		Off<EnemyLightAttack>(e, s => { s.flavourText = says; s.punchSFX = Clips("enemyPunchSFX"); s.particleEffectSpark = spark; });
		Off<EnemyHeavyAttack>(e, s => {
			s.flavourText = says;
			s.punchSFX = Clips("enemyHeavyPunchSFX");
			s.particleEffectSpark = spark;
			s.pow = new State.hitStruct { x = 0.6f, y = -0.33f, w = 0.9f, h = 0.6f, damage = 24, kb = 1.5f, kbAngle = 60, lifespan = 0.2f };
		});
		Off<EnemyGetHit>(e, s => s.flavourText = says);
		// Each defeated enemy is given 3 coins.
		Off<EnemyDie>(e, s => { s.flavourText = says; s.dieSFX = Clips("dieSFX"); s.coins = 3; });
		Add<EnemyBase>(e, b => b.prefix = "Enemy");
		// The enemy shadow has no collider or Shadow component, unlike the player's.
		ShadowOf(e);
		return e;
	}

	static GameObject ShadowOf(GameObject owner) => Obj("Shadow", owner.transform, 0, -1.25f);

	static void MakePrefabs()
	{
		// Registered under a resource path so scripts can fetch it with Resources.Load.
		GameObject coin = Prefab("CoinGold");
		Draw(coin, 0.3f, 0.3f);
		Box(coin, 0.3f, 0.3f, true);
		Add<Rigidbody2D>(coin, b => { b.gravityScale = 0; b.drag = 1; });
		Add<AudioSource>(coin);
		Add<CoinBounce>(coin, c => {
			// The curve rises from 0 to 1 at 0.5 and returns to 0 at 1.
			c.bounce = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
			c.coinBounceSFX = Clip("coinBounceSFX");
			c.coinCollectSFX = Clip("coinCollectSFX");
		});
		Engine.AddResource("World Elements/CoinGold", coin);
		GameObject bubble = Prefab("SpeechBubble");
		Add<SpeechBubble>(bubble);
		// The text sits two levels down, SpeechBubble then BubbleSize then SpeechBox, on a 200 by
		// 80 rect.
		GameObject box = Obj("SpeechBox", Obj("BubbleSize", bubble.transform).transform);
		Add<RectTransform>(box, r => r.sizeDelta = new Vector2(200, 80));
		Add<Text>(box);
		Engine.AddResource("World Elements/SpeechBubble", bubble);
		attackTexts = new[] { AttackText("Pow", "POW!"), AttackText("Bam", "BAM!") };
		spark = Effect("Spark", 0.2f);
		comboEffect = Effect("ComboEffect", 0.5f);
		flash = Effect("Flash", 0.25f);
		spirit = Prefab("Spirit");
		Draw(spirit, 0.5f, 0.5f);
		Add<SpiritController>(spirit);
		reviveButton = Prefab("ReviveButton");
		Draw(reviveButton, 0.5f, 0.5f);
		Add<Animator>(reviveButton, a => a.enabled = false);
		// The prefab enemy is built by the same Enemy method as the Thug in Level1 but stays
		// inactive and persistent.
		enemy = Enemy(Prefab("Thug"));
	}

	static GameObject AttackText(string name, string text)
	{
		GameObject g = Prefab(name);
		Add<Text>(g, t => t.text = text);
		Add<FadeMe>(g);
		Add<Rigidbody2D>(g, b => b.gravityScale = 0);
		Add<RandomMove>(g);
		return g;
	}

	static GameObject Effect(string name, float delay)
	{
		GameObject g = Prefab(name);
		Draw(g, 1, 1);
		Add<KillMeNow>(g, k => k.delay = delay);
		return g;
	}

	static RuntimeAnimatorController Controller(params AnimatorState[] states)
	{
		// Idle goes first so it is the fallback state.
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		controller.states.Add(new AnimatorState { name = "Idle" });
		controller.states.AddRange(states);
		return controller;
	}

	/// <summary>A state selected by the bool of its name, with its hit event a third of the way in.</summary>
	static AnimatorState Anim(string name, float length, string hitEvent = null, bool endAnim = false)
	{
		AnimatorState state = new AnimatorState { name = name, parameter = name, length = length };
		if (hitEvent != null)
			state.events.Add((length / 3, hitEvent));
		if (endAnim)
			state.behaviours.Add(new EndAnim());
		return state;
	}

	/// <summary>A prefab: an inactive object kept across loads.</summary>
	static GameObject Prefab(string name)
	{
		// Being inactive keeps its behaviours from running, and DontDestroyOnLoad keeps it alive
		// when a scene load destroys the other roots.
		GameObject g = new GameObject(name);
		g.SetActive(false);
		Object.DontDestroyOnLoad(g);
		return g;
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		// A null parent makes the object a root, which a later scene load destroys.
		g.transform.SetParent(parent);
		g.transform.localPosition = new Vector3(x, y, 0);
		// Activation comes last, after parent and position are set.
		g.SetActive(active);
		return g;
	}

	static T Add<T>(GameObject g, Action<T> setup = null) where T : Component
	{
		// Scene builders run while the engine holds back Awake and OnEnable, so setup values are
		// in place before either message.
		T c = g.AddComponent<T>();
		setup?.Invoke(c);
		return c;
	}

	/// <summary>A state component, disabled until its entity changes to it.</summary>
	static void Off<T>(GameObject g, Action<T> setup = null) where T : Behaviour => Add(g, setup).enabled = false;

	static Sprite Art(string name, float w = 1, float h = 1)
	{
		// At 100 pixels per unit the sprite is w by h units, for example 0.3 gives a 30-pixel
		// texture 0.3 units wide.
		Sprite s = UnityEngine.Sprite.Create(new Texture2D((int)(w * 100), (int)(h * 100)), new Rect(0, 0, w * 100, h * 100), new Vector2(0.5f, 0.5f), 100);
		s.name = name;
		return s;
	}

	static SpriteRenderer Draw(GameObject g, float w, float h) => Add<SpriteRenderer>(g, r => r.sprite = Art(g.name, w, h));

	static BoxCollider2D Box(GameObject g, float w, float h, bool trigger) => Add<BoxCollider2D>(g, c => {
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
	});

	static Text Label(string name, Transform parent, string text) => Add<Text>(Obj(name, parent), t => t.text = text);

	static Image Picture(string name, Transform parent, bool active = true) => Add<Image>(Obj(name, parent, active: active));

	/// <summary>
	/// 11025 samples at 44100 Hz make a 0.25 s mono clip, which sets how long an AudioSource stays
	/// playing.
	/// </summary>
	static AudioClip Clip(string name) => AudioClip.Create(name, 11025, 1, 44100, false);

	/// <summary>
	/// A one-element array holding one clip of that name.
	/// </summary>
	static AudioClip[] Clips(string name) => new[] { Clip(name) };
}
