// Stand-in for the Unity engine's Transform: a parent/child tree with local position, rotation
// (Euler angles) and scale. World position is the local positions of the parents added; there is
// no rotation or scale in that sum.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles = Vector3.zero;

		/// <summary>Setting the parent keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentLocal = value;
				position = world;
			}
		}

		internal Transform parentLocal
		{
			set
			{
				if (parentTransform == value) { return; }
				bool wasActive = gameObject.activeInHierarchy;
				bool willBeActive = gameObject.activeSelf && (value == null || value.gameObject.activeInHierarchy);
				if (wasActive && !willBeActive) { Engine.Notify(gameObject, false); }
				if (parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value != null) { value.children.Add(this); }
				if (!wasActive && willBeActive) { Engine.Notify(gameObject, true); }
			}
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (worldPositionStays) { parent = p; } else { parentLocal = p; }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string childName)
		{
			foreach (var child in children) { if (child.name == childName) { return child; } }
			return null;
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles
		{
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(localEulerAngles); }
			set { localEulerAngles = value.eulerAngles; }
		}
	}
}
