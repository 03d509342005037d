// Stand-in for the Unity 4 engine's Transform (Unity is the host and is not rebuilt):
// place, turn and scale under a parent, with the world values worked out through the parents.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Transform : Component {
	internal readonly List<Transform> children = new List<Transform>();
	Transform parentValue;

	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;

	public Transform parent {
		get => parentValue;
		set {
			Vector3 p = position;
			Quaternion r = rotation;
			if (parentValue) parentValue.children.Remove(this);
			parentValue = value;
			if (value) value.children.Add(this);
			// World scale is not kept here, unlike Unity, which also adjusts localScale when
			// reparenting.
			position = p;
			rotation = r;
		}
	}

	public Transform root => parentValue ? parentValue.root : this;

	public Vector3 position {
		get => parentValue ? parentValue.TransformPoint(localPosition) : localPosition;
		set { localPosition = parentValue ? parentValue.InverseTransformPoint(value) : value; }
	}

	public Quaternion rotation {
		get => parentValue ? parentValue.rotation * localRotation : localRotation;
		set { localRotation = parentValue ? Quaternion.Inverse(parentValue.rotation) * value : value; }
	}

	public Vector3 eulerAngles { get => rotation.eulerAngles; set { rotation = Quaternion.Euler(value); } }
	public Vector3 localEulerAngles { get => localRotation.eulerAngles; set { localRotation = Quaternion.Euler(value); } }

	internal Vector3 lossyScale => parentValue ? Vector3.Scale(parentValue.lossyScale, localScale) : localScale;

	public Vector3 forward { get => rotation * Vector3.forward; set { rotation = Quaternion.LookRotation(value); } }
	public Vector3 up => rotation * Vector3.up;

	public Vector3 TransformDirection (Vector3 direction) => rotation * direction;

	public Vector3 TransformPoint (Vector3 point) {
		Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
		return parentValue ? parentValue.TransformPoint(p) : p;
	}

	public Vector3 InverseTransformPoint (Vector3 point) {
		Vector3 p = (parentValue ? parentValue.InverseTransformPoint(point) : point) - localPosition;
		return Vector3.Scale(new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z), Quaternion.Inverse(localRotation) * p);
	}

	/// <summary>
	/// Only direct children match, unlike Unity, whose Find also follows slash-separated paths into
	/// deeper children.
	/// </summary>
	public Transform Find (string name) => children.FirstOrDefault(c => c.name == name);
}
}
