using UnityEngine;

/// <summary>
/// Holds whether the level's objective is met; static, so it is cleared when a level starts.
/// </summary>
public class TargetManager : MonoBehaviour {

	public static bool isObjectiveCompleted;

	void Awake () {
		isObjectiveCompleted = false;
	}
}
