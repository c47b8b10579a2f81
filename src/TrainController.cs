using UnityEngine;

/// <summary>
/// The player's train: rides its Way_Points path with the train sound while not stopped.
/// </summary>
public class TrainController : MonoBehaviour {

	public SoundManager soundManager;
	bool stoped = true;

	public bool isStoped {
		get { return stoped; }
		set {
			stoped = value;
			GetComponent<Way_Points>().enabled = !stoped;
			if (stoped) {
				soundManager.stopTrainSound();
			} else {
				soundManager.playeTrainSound();
			}
		}
	}
}
