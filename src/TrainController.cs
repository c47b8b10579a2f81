using UnityEngine;

/// <summary>
/// The player's train: rides its Way_Points path with the train sound while not stopped.
/// </summary>
public class TrainController : MonoBehaviour {

	public SoundManager soundManager;
	bool stopped = true;

	public bool isStoped {
		get { return stopped; }
		set {
			stopped = value;
			GetComponent<Way_Points>().enabled = !stopped;
			if (stopped) {
				soundManager.stopTrainSound();
			} else {
				soundManager.playeTrainSound();
			}
		}
	}
}
