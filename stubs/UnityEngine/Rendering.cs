// Part of the stand-in for the Unity engine: textures, sprites, sprite renderers with their
// visibility, and an orthographic camera. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public float pixelsPerUnit { get; private set; }
		public Bounds bounds { get; private set; }

		/// <summary>
		/// Keeps nothing of the texture: only rect, pivot and pixelsPerUnit shape the sprite,
		/// whereas a Unity sprite holds its texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
		{
			Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
			return new Sprite {
				pixelsPerUnit = pixelsPerUnit,
				bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size)
			};
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;

		public bool isVisible { get; internal set; }

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public override Bounds bounds =>
			sprite is null ? base.bounds : new Bounds(transform.position + transform.rotation * sprite.bounds.center, sprite.bounds.size);

		/// <summary>Visible when enabled, with a sprite, inside an enabled camera's view; a change
		/// sends OnBecameVisible or OnBecameInvisible.</summary>
		internal static void UpdateVisibility()
		{
			Bounds[] views = Engine.Live<Camera>().Select(c => c.view).ToArray();
			foreach (GameObject g in Engine.objects.ToList().Where(g => g.activeInHierarchy))
				foreach (SpriteRenderer r in g.components.OfType<SpriteRenderer>().ToList()) {
					bool visible = r.enabled && r.sprite != null && views.Any(v => v.Meets(r.bounds));
					if (visible != r.isVisible) {
						r.isVisible = visible;
						g.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
					}
				}
		}

		internal override void OnClone() => isVisible = false;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// Width and height are fixed at 1280 by 720 here, where Unity reports the real size of the
		/// camera's target.
		/// </summary>
		public int pixelWidth => 1280;
		public int pixelHeight => 720;

		float halfWidth => orthographicSize * pixelWidth / pixelHeight;

		internal Bounds view => new Bounds(transform.position, new Vector3(halfWidth * 2, orthographicSize * 2, 0));

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / (2 * halfWidth) + 0.5f, (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) =>
			ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / pixelWidth - 0.5f) * 2 * halfWidth, c.y + (position.y / pixelHeight - 0.5f) * 2 * orthographicSize, c.z + position.z);
		}
	}
}
