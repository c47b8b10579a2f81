using UnityEngine;
using System;

public class AnimationEventsScript : MonoBehaviour {
	
	public  event Action<GameObject> progressBarFinished_Event;
	public GameObject progressBar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void showProgressBar()
	{
		progressBar.SetActive(true);
	}
	/// <summary>
	/// Listeners are raised before the bar is hidden; with no subscribers, the bar is only hidden.
	/// </summary>
	public void progressBarCompleteTrigger()
	{
		if(progressBarFinished_Event != null)
		{
			progressBarFinished_Event(this.gameObject);
		}
		progressBar.SetActive(false);
	}
}
