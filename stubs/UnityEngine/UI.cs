// Part of the stand-in for the Unity engine: UI graphics with alpha fades, menu navigation
// events, and the scene-management namespace.
using System.Linq;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		float target = 1, speed;
		bool unscaled;

		/// <summary>The alpha the graphic shows now, for the host to read.</summary>
		public float alpha { get; private set; } = 1;

		/// <summary>Moves alpha linearly from where it is to the target over duration; 0 is at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			target = alpha;
			unscaled = ignoreTimeScale;
			if (duration <= 0)
				this.alpha = alpha;
			speed = duration <= 0 ? 0 : System.Math.Abs(alpha - this.alpha) / duration;
		}

		internal void Tick(float dt, float unscaledDt)
		{
			float step = speed * (unscaled ? unscaledDt : dt);
			alpha = System.Math.Abs(target - alpha) <= step ? target : alpha + System.Math.Sign(target - alpha) * step;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine.EventSystems
{
	public class AxisEventData
	{
	}

	public interface IMoveHandler
	{
		void OnMove(AxisEventData eventData);
	}

	/// <summary>While enabled and sending navigation events, a frame on which the Horizontal or
	/// Vertical axis turns non-zero sends OnMove to the selected object's move handlers.</summary>
	public class EventSystem : MonoBehaviour
	{
		public bool sendNavigationEvents = true;
		bool moving;

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

		void Update()
		{
			bool now = Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0;
			if (now && !moving && sendNavigationEvents && currentSelectedGameObject != null)
				foreach (IMoveHandler handler in currentSelectedGameObject.components.OfType<IMoveHandler>())
					handler.OnMove(new AxisEventData());
			moving = now;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scripts only name this namespace.</summary>
	public static class SceneManager
	{
	}
}
