/*
 * Carries no code, so a GameObject is marked as a checkpoint only by having this component.
 */
using UnityEngine;

[System.Serializable]
public class Checkpoint : MonoBehaviour {
}
