// Part of the stand-in for the Unity engine: 2D bodies, box colliders, and the trigger and
// collision messages between them. No collision response is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public float drag;
		public float mass = 1;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;

		internal void Step(float dt)
		{
			velocity.y += -9.81f * gravityScale * dt;
			velocity *= 1 / (1 + dt * drag);
			transform.position += (Vector3)(velocity * dt);
			// A body without gravity that has all but stopped sleeps.
			if (gravityScale == 0 && velocity.magnitude < 0.01f)
				velocity = new Vector2(0, 0);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal virtual Vector2 extent => new Vector2(0, 0);

		public Bounds bounds => new Bounds(transform.position + transform.rotation * offset, extent);

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public bool OverlapPoint(Vector2 point) => bounds.Meets(new Bounds(point, Vector3.zero));
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 extent => size;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D
	{
		internal static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
			Engine.Live<Collider2D>().Where(c => Vector2.Distance(c.bounds.ClosestPoint(point), point) <= radius).ToArray();

		/// <summary>Moves the bodies, then tells each touching pair: enter, stay and exit for
		/// triggers, enter for solid colliders.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Engine.objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()))
				body.Step(dt);
			List<Collider2D> colliders = Engine.Live<Collider2D>();
			var touching = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if ((bodyA is null && bodyB is null) || bodyA == bodyB || !a.bounds.Meets(b.bounds))
						continue;
					touching[(a, b)] = a.isTrigger || b.isTrigger;
				}
			foreach (var pair in touching) {
				bool had = contacts.ContainsKey(pair.Key);
				if (pair.Value)
					Tell(pair.Key, had ? "OnTriggerStay2D" : "OnTriggerEnter2D", false);
				else if (!had)
					Tell(pair.Key, "OnCollisionEnter2D", true);
			}
			// Only pairs stored as trigger contacts get an exit message. Solid pairs therefore
			// never receive the OnCollisionStay2D or OnCollisionExit2D messages that Unity sends.
			foreach (var pair in contacts.Where(p => p.Value && !touching.ContainsKey(p.Key)).ToList())
				Tell(pair.Key, "OnTriggerExit2D", false);
			contacts = touching;
		}

		static void Tell((Collider2D a, Collider2D b) pair, string message, bool collision)
		{
			Deliver(pair.a, message, collision ? new Collision2D { gameObject = pair.b.gameObject } : (object)pair.b);
			Deliver(pair.b, message, collision ? new Collision2D { gameObject = pair.a.gameObject } : (object)pair.a);
		}

		/// <summary>To the collider's object and, when it differs, to the object of its body.</summary>
		static void Deliver(Collider2D collider, string message, object other)
		{
			GameObject own = collider.gameObject, bodyObject = collider.attachedRigidbody?.gameObject;
			foreach (GameObject target in new[] { own, bodyObject }.Where(g => g != null && g.activeInHierarchy).Distinct())
				target.SendMessage(message, other);
		}
	}
}
