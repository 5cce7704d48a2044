/*
 * Stores a flag and a Transform that pooling code reads and writes through ShouldResetParent and
 * Parent; it has no behavior of its own.
 */
using UnityEngine;

public class AEPooledObject : MonoBehaviour
{
	private bool shouldResetParent;

	private Transform parent;

	public bool ShouldResetParent {
		get { return shouldResetParent; }
		set { shouldResetParent = value; }
	}

	public Transform Parent {
		get { return parent; }
		set { parent = value; }
	}
}
