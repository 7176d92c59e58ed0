using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The engine is one static world, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A session of the start, driven by typed commands as a player types them.</summary>
public class Play
{
	readonly StringWriter output = new StringWriter();
	readonly Game game;
	int mark;

	public Play(params string[] commands)
	{
		game = new Game(output);
		Do(commands);
	}

	/// <summary>The session of jobs.md that reaches Level01-1.</summary>
	public static Play Level(bool twoPlayers = false) =>
		new Play("wait 10", twoPlayers ? "click GoPlayPTwo" : "click GoPlayPOne", "wait 1", "press ReviveP1", "wait 1", "press ReviveP1", "wait 1");

	public Play Do(params string[] commands)
	{
		mark = output.ToString().Length;
		foreach (string command in commands)
			game.Run(command);
		return this;
	}

	/// <summary>Waits for the next beat, then types the command a little into it.</summary>
	public Play OnNextBeat(string command)
	{
		int beat = Clock.getExactBeat();
		while (Clock.getExactBeat() == beat)
			game.Run("wait 0.02");
		return Do("wait 0.1", command);
	}

	public string All => output.ToString();

	/// <summary>What the last Do printed.</summary>
	public string Last => All.Substring(mark);

	public static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

	public static PlayerBase Javi => Find<PlayerBase>("Javi");
	public static PlayerBase Robin => Find<PlayerBase>("Robin");
	public static EnemyBase Thug => Find<EnemyBase>("Thug");
	public static Conductor Clock => Object.FindObjectOfType<Conductor>();

	/// <summary>Puts the enemy dx beside Javi and restarts its idle wait.</summary>
	public static EnemyBase Beside(EnemyBase enemy, float dx)
	{
		enemy.transform.position = Javi.transform.position + new Vector3(dx, 0, 0);
		enemy.Change("Idle");
		return enemy;
	}

	/// <summary>A hit from the enemy's own State.Hit, in front of it.</summary>
	public static void HitBy(EnemyBase enemy, int damage, float kb, float kbAngle = 0) =>
		enemy.GetComponent<EnemyIdle>().Hit(0.55f, -0.33f, 0.7f, 0.4f, damage, kb, kbAngle);
}
