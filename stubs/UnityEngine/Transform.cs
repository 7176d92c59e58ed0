// Part of the stand-in for the Unity engine: transforms, with world poses from parent and local ones.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }

		public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }

		public Vector3 position
		{
			get => parentT is null ? localPos : parentT.rotation * localPos + parentT.position;
			set => localPos = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}

		public Quaternion rotation
		{
			get => parentT is null ? localRot : parentT.rotation * localRot;
			set => localRot = parentT is null ? value.Normalized() : Quaternion.Inverse(parentT.rotation) * value.Normalized();
		}

		public Transform parent { get => parentT; set => SetParent(value); }

		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			position = pos;
			rotation = rot;
			if (wasActive != gameObject.activeInHierarchy)
				Engine.ActivationChanged(gameObject);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t is null)
					return null;
			}
			return t;
		}

		public Transform GetChild(int index) => children[index];

		public int childCount => children.Count;

		/// <summary>Takes the place of the transform it replaces, with its pose, parent and children.</summary>
		internal void Adopt(Transform old)
		{
			localPos = old.localPos;
			localRot = old.localRot;
			parentT = old.parentT;
			if (parentT != null)
				parentT.children[parentT.children.IndexOf(old)] = this;
			children = old.children;
			foreach (Transform child in children)
				child.parentT = this;
		}

		/// <summary>Hangs a copy under its new parent with this local pose.</summary>
		internal void Attach(Transform p)
		{
			parentT = p;
			p?.children.Add(this);
		}

		internal override void OnClone()
		{
			parentT = null;
			children = new List<Transform>();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		/// <summary>
		/// The rect is always centred, as if the pivot were (0.5, 0.5). Unity places the rect by
		/// the RectTransform's pivot, which this stub does not have.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
