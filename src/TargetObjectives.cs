using UnityEngine;

/// <summary>
/// The level's objectives, set in the scene; HudCameraScript holds it.
/// </summary>
public class TargetObjectives : MonoBehaviour {
}
