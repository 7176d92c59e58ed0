// Part of the stand-in for the Unity engine: animators driven by a controller given as data,
// animation curves, and audio that writes each clip it starts to the engine's log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>One state of a controller: the bool that selects it, its clip length, its events
	/// (time, method name) and its behaviours.</summary>
	public class AnimatorState
	{
		public string name;
		public string parameter;
		public float length = 1;
		public List<(float time, string method)> events = new List<(float, string)>();
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
	}

	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorState> states = new List<AnimatorState>();
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		AnimatorState current;
		float time;

		public void SetBool(string name, bool value) => bools[name] = value;

		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

		public void SetFloat(string name, float value) => floats[name] = value;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo { normalizedTime = current is null ? 0 : time / current.length };

		/// <summary>Takes the first state whose bool is true (else the first), advances its time,
		/// fires the events passed this frame and updates the state's behaviours.</summary>
		internal void Tick(float dt)
		{
			List<AnimatorState> states = runtimeAnimatorController?.states;
			if (states is null || states.Count == 0)
				return;
			AnimatorState next = states.FirstOrDefault(s => s.parameter != null && GetBool(s.parameter)) ?? states[0];
			if (next != current) {
				current = next;
				time = 0;
			}
			float before = time;
			time += dt;
			foreach (var e in current.events.Where(e => e.time >= before && e.time < time).ToList())
				gameObject.SendMessage(e.method);
			foreach (StateMachineBehaviour behaviour in current.behaviours)
				Engine.Guard(() => behaviour.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0), behaviour.GetType().Name + ".OnStateUpdate");
		}

		internal override void OnClone()
		{
			bools = new Dictionary<string, bool>(bools);
			floats = new Dictionary<string, float>(floats);
			current = null;
		}
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys.OrderBy(k => k.time).ToArray();
		}

		/// <summary>Linear between keys, held past the ends.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time) {
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		double endsAt = -1;

		public bool isPlaying => AudioSettings.dspTime < endsAt;

		public void Play()
		{
			if (clip is null)
				return;
			endsAt = AudioSettings.dspTime + clip.length / pitch;
			Engine.Log("sound " + clip.name);
		}

		public void Stop() => endsAt = -1;

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null)
				Engine.Log("sound " + oneShot.name);
		}
	}
}
