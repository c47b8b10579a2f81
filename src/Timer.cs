using UnityEngine;

/// <summary>
/// StartTimer waits time seconds, then sends message to target.
/// </summary>
public class Timer : MonoBehaviour {

	public float time;
	public GameObject target;
	public string message;

	public void StartTimer () {
		Invoke("timerFinished", time);
	}

	void timerFinished () {
		target.SendMessage(message);
	}
}
