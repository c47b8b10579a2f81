/*
 * Runs the in-level HUD. Each frame it raycasts touches and the mouse from the HUD camera to work
 * on-screen buttons, counts the level timer down, scales the time bar and picks an earning tier.
 * Touch presses are remembered per finger, so a release reaches the button that was pressed. Pause
 * and resume freeze and restore Time.timeScale. Dialog sequences are chained through iTween
 * oncomplete callbacks sent to this object. The progress bar's finished event dispatches on the
 * tag of the object that started it, which sets objective flags, saves results to PlayerPrefs and
 * starts the start or end timers.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudCameraScript : MonoBehaviour {

public GameObject 			lifeAndTimeBar;
public Camera 		HudCamera;
public GameObject   steer;
public JoyStickFPSController jSFpsController;
public AudioListener audioListener;
public GameObject 	pauseButton;
public GameObject 	raceButton;
public GameObject 	breakButton;
public GameObject 	CarbreakButton;
public GameObject 	CarRaceButton;
/// <summary>
/// Held-state flags. Each is true from a touch that begins on the car race or brake button until
/// that finger ends or is cancelled.
/// </summary>
public bool 		isRacePressed,isBrakePressed;
public GameObject 	healthBar;
public GameObject 	timeBar;
public GameObject 	progressBar;
public GameObject 	lifesNumber;
public GameObject 	objectiveDialog;
public GameObject 	objectiveText;
public GameObject 	levelStrip;

public GameObject 	insideView;
public GameObject 	outsideView;

public GameObject   pauseMenu;
public GameObject   pauseMainMenuButton;
public GameObject   pauseRestartButton;
public GameObject   pauseResumeButton;
public GameObject 	hudObj;

public GameObject   checkListDialog;
/// <summary>
/// Base height for the checklist tweens: shown at y+5, hidden at y-5.
/// </summary>
Vector3 checkListDialogOldPosition;
public GameObject   objectiveCheck;



public bool 		isPause,gameOver;
bool         isTrainStopped=true;


public bool         startPosition,endPosition,gasStation,repairShop,sleepStation;

public bool 		insideCamera=true;		

int isListOn=0;

public float		direction=1.0f;				
/// <summary>
/// mytime is the remaining seconds and totalTime its starting value. timeBarValue is their ratio,
/// roughly 0 to 1, and is used as the time bar's x scale.
/// </summary>
public  float 		mytime;  
public  float 		timeBarValue;
public  float       totalTime;
public  int 		lifes;

/// <summary>
/// Chosen each frame from timeBarValue in gameCalculation, and written to PlayerPrefs by
/// setPrefrences.
/// </summary>
public  int 		earning;



public AudioClip hornClip;
public AudioClip breakClip;
public AudioClip busStartClip;
public AudioClip busSoundClip;
public AudioClip crashSoundClip;
public AudioClip lightSoundClip;
public AudioClip bumpClip;
public AudioClip ringCollectionClip;


public GameObject blood;

AudioSource mAudioSource;
AudioSource mAudioSource1;
AudioSource mAudioSource2;

bool checkListDialogShown;


public Timer startTimer;
public Timer endTimer;
public Timer hornTimer;

bool isBrakeApplied;
int fingerId = -1;
/// <summary>
/// Keyed by finger id, so several fingers can hold different buttons at once. An entry lives from a
/// Began touch on a collider until that finger ends or is cancelled.
/// </summary>
Dictionary<int, RaycastHit> pressedHits = new Dictionary<int, RaycastHit>();



public TargetObjectives  tObjectives;

public SoundManager soundManager;

bool raceIsOn;
RaycastHit hit;
Ray myRay;
Ray ray;
Touch touch;
bool consumeLifeFlag;
float timebarOffsetx;
bool loadNextLevelAfterDelay;
double delayTimer;
bool isBloodShown;
bool outSideCamera;

	void OnApplicationQuit(){
		
		Debug.Log ("   *****   Unity3D :     OnApplicationQuit()    called");
	}
	

	
	
	void OnApplicationPause(bool pauseStatus){
		
	}
	


	
	
	void Awake (){
		isTrainStopped=true;
		// Every play and stop sound method here goes through this one AudioSource, so one must be
		// attached to this object.
		mAudioSource2 = GetComponent<AudioSource>();
	}
	
	
	void Start () {
	
		if(PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) != 1){
			
		}
		
		Debug.Log("Hud Camera Script");
		// The countdown starts at 210 seconds. totalTime keeps that value as the divisor for the
		// bar fraction.
		mytime = 210.0f;
		totalTime=mytime;
		timeBarValue=timeBar.transform.localScale.x;
	
		Debug.Log("Time Bar value "+ timeBarValue);
		
		consumeLifeFlag = true;
		gameOver=false;
		PlayerPrefs.SetInt("Earning",0);
		// The sprite path ends with the saved "Level" number, so level 3 loads the sprite named l3
		// in that folder.
		levelStrip.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/LevelSelection/Levels Text/l"+PlayerPrefs.GetInt("Level"),typeof(Sprite));

		// The first tween slides the strip to x=0 between 1 and 2 seconds. The second, delayed to
		// 2 seconds, slides it out to x=-8 by 3 seconds.
		iTween.MoveTo(levelStrip,iTween.Hash("x",0f,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f,"delay",1.0f));
		iTween.MoveTo(levelStrip,iTween.Hash("x",-8f,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",1.0f,"delay",2.0f));
		
		// This subscription makes the progress bar's finish call progressbarFinished, which
		// completes objectives.
		progressBar.GetComponent<AnimationEventsScript>().progressBarFinished_Event += progressbarFinished;

		if(!lifeAndTimeBar) {
			lifeAndTimeBar = GameObject.Find("life and time");
		}
		
		
			
		
		// gameCalculation only counts down while this bar is active, so hiding it on Level_0 also
		// holds the timer there.
		if(Application.loadedLevelName == "Level_0") {
			lifeAndTimeBar.SetActive(false);
		}
		
	
	}
	

	// Update is called once per frame
	void Update () {
		
		// Each touch is raycast against the HUD camera; touches that begin on no collider are ignored.
		for (int i=0; i < Input.touchCount; i++)
		{
			touch = Input.GetTouch(i);
			ray =HudCamera.ScreenPointToRay(touch.position);
			if (Physics.Raycast(ray, out hit)){
			if (touch.phase == TouchPhase.Began) {
					fingerId = touch.fingerId;
					pressedHits[touch.fingerId] = hit;
					touchBeganFunctions(hit);
				}
			}
			// A finger releases what it pressed wherever it is lifted, or when the system cancels it.
			if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && pressedHits.TryGetValue(touch.fingerId, out hit)) {
					// TryGetValue just replaced hit with the one stored when this finger began, so
					// the release is matched against the button originally pressed.
					fingerId = -1;
					pressedHits.Remove(touch.fingerId);
                    touchEndFunctions(hit);
				}
		}
		
		
		// The mouse is raycast every frame. A left-button release acts on whatever collider lies
		// under the cursor at that moment, and is skipped while paused.
		myRay       = HudCamera.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast(myRay,out hit)){
			
			Debug.Log("mhit name called **********"+hit.collider.gameObject.name);
			
			if(Input.GetMouseButtonDown(0)  && !isPause) {     
				
			}
			if(Input.GetMouseButtonUp(0) && !isPause) {
				BtnFunctions(hit);    
			}
			
		}
		
	
		
		loadNextLevelAfterDelay=false;
		gameCalculation();
		// The fraction computed in gameCalculation becomes the bar's width each frame.
		timeBar.transform.localScale= new Vector3(timeBarValue, 1, 1);
		
	}
	
	
	
	
	/// <summary>
	/// Compares the touched collider's object with each button. The fire button starts firing
	/// through the joystick controller, and the car buttons set their held flags. Each also swaps
	/// to its pressed sprite.
	/// </summary>
	void touchBeganFunctions(RaycastHit mhit){
		
	
		Debug.Log("touch began function called");
		if(mhit.collider.gameObject == raceButton.gameObject) {
			jSFpsController.startFire();
			raceButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/Race",typeof(Sprite));
		}
	
		
		
		
		if(mhit.collider.gameObject == CarRaceButton.gameObject) {

			isRacePressed = true;
			CarRaceButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/CarRace1",typeof(Sprite));
		}
		if(mhit.collider.gameObject == CarbreakButton.gameObject) {
			
			isBrakePressed = true;
			CarbreakButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/CarBreak1",typeof(Sprite));
			
		}
		
		
	}
	
	
	/// <summary>
	/// Mirrors touchBeganFunctions: stops firing and restores the released sprites. The car buttons
	/// are only checked when both are assigned. raceIsOn is cleared on every release, whatever was
	/// hit.
	/// </summary>
	void touchEndFunctions(RaycastHit mhit){
		
		
		if(mhit.collider.gameObject == raceButton.gameObject) {
			jSFpsController.stopFire();
			raceButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/Race2",typeof(Sprite));
		}
		
		
		
		
	
		
		
		
		if(CarRaceButton != null && CarbreakButton != null)
		{
		
		
		if(mhit.collider.gameObject == CarRaceButton.gameObject) {

			isRacePressed = false;
			CarRaceButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/CarRace",typeof(Sprite));
		}
		if(mhit.collider.gameObject == CarbreakButton.gameObject) {

			isBrakePressed = false;
			CarbreakButton.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/GamePlay/CarBreak",typeof(Sprite));
			
		}
		
		
		}
		raceIsOn=false;
	}
	
	void BtnFunctions(RaycastHit mhit){
	
	Debug.Log("btn Function called **********"+mhit.collider.gameObject.name);
		
		// The pause button is the only mouse-driven button handled.
		if(mhit.collider.gameObject == pauseButton.gameObject) {
			
			
				pauseFunction();
				
					Debug.Log("Paused With Leadbolt interstitial ");
				
		}
		
	}
	

	
	
	/// <summary>
	/// Worked case with totalTime 210: when mytime is 126, timeBarValue is about (126-dt)/210 ≈
	/// 0.6, so earning is 150. At 200 it is about 0.95, giving 200. The checks run in order, so on
	/// a shared boundary the later tier wins: exactly 0.5 gives 120, and exactly 0.3 gives 90.
	/// </summary>
	public void gameCalculation() {
		
		
		checkLevelCompleteFlags();
		
		if(!isPause && lifeAndTimeBar && lifeAndTimeBar.activeSelf){
			mytime-=Time.deltaTime;
			
			
		
			if(!gameOver){
				// Once gameOver is set, this update stops, so the bar keeps its last fraction.
				timeBarValue =(mytime-Time.deltaTime)/totalTime;
				
			}
				
		
		}
		
			

		// Nothing latches this branch. While the fraction stays at or below zero it repeats every
		// frame: it clears the saved time and calls timesUp again.
		if(timeBarValue <= 0.0f){
			
			gameOver=true;
			PlayerPrefs.SetInt("Time",0);
			
			jSFpsController.timesUp();
		}
		
		
		if(timeBarValue <= 0.8f && timeBarValue >= 0.5f){
		
				earning=150;
		
		}
		
		if(timeBarValue  <= 0.5f && timeBarValue >= 0.3f){
			
			earning=120;
		}
		
		
		// A negative fraction matches no tier, so earning keeps its last value, 90.
		if(timeBarValue  <= 0.3f && timeBarValue >= 0.0f){
			
			earning=90;
		}else if(timeBarValue > 0.8f){
		
			earning=200;
		}
		
	}
	
	
	/// <summary>
	/// The cast truncates the remaining time, so 87.9 seconds is saved as 87.
	/// </summary>
	public void setPrefrences(){
			
		PlayerPrefs.SetInt("Earning",earning);
		PlayerPrefs.SetInt("Time",(int)mytime);
		PlayerPrefs.SetString("GameOver","LevelComplete");
		
	}
	
	
	
	/// <summary>
	/// The scale is current/total; for example 30/100 gives a bar 0.3 wide. A negative current
	/// leaves the bar unchanged, but the blood flash still runs. With total 0 the float division
	/// gives infinity, or NaN for 0/0, rather than throwing.
	/// </summary>
	public void updateHealthBar(int currentValue,int totalValue){

		showBlood();
		if(currentValue >= 0){
			float x=(1.0f*currentValue)/(1.0f*totalValue);
			healthBar.transform.localScale= new Vector3(x, 1, 1);
			
		}
		
	}
	
	
	/// <summary>
	/// The isBloodShown guard keeps repeated hits from restarting the flash. hideBlood ends it 0.02
	/// seconds later.
	/// </summary>
	void showBlood(){
		if(!isBloodShown){
			isBloodShown=true;
			blood.SetActive(true);
			Invoke("hideBlood",0.02f);
		}
	}
	
	void hideBlood(){
		isBloodShown=false;
		blood.SetActive(false);
	}
	
	public void loadNextLevel(){
		
		Application.LoadLevel("Game Over");
		
	}
	
	public void truckStartAnimation(){
		
		Debug.Log("Start Animation of Truck");
		// Starting the start timer and hiding the HUD object happen together, when the
		// startPosition1 progress bar finishes.
		startTimer.StartTimer();
		enableStartObjects(false);
		
	}
	
	
	public void enableStartObjects(bool enable){
		
		if(outSideCamera){
		
		}
		
		hudObj.SetActive(enable);
		
		
	}
	
	public void animateTruckForEnd(){
	}
	
	
	
/// <summary>
/// Hides both views and the HUD, disables the HUD camera, saves results, then starts the end timer.
/// animate2Truck performs the same steps.
/// </summary>
public void animateTruck(){
		
		
		
		insideView.SetActive(false);
		outsideView.SetActive(false);
		
		
		insideCamera=false;
		HudCamera.enabled=false;
		hudObj.SetActive(false);
		
		setPrefrences();
		
		endTimer.StartTimer();
	}
	
	
	
	
public void animate2Truck(){
		
		
		
		insideView.SetActive(false);
		outsideView.SetActive(false);
		
		
		insideCamera=false;
		HudCamera.enabled=false;
		hudObj.SetActive(false);
			
		
		setPrefrences();
		
		endTimer.StartTimer();
		
	}
	
	
	
	
	
	
	
	
	public void checkLevelCompleteFlags(){
		
		// Saves results only while loadNextLevelAfterDelay is set. Update clears it just before
		// calling gameCalculation.
		if(loadNextLevelAfterDelay){
			
			setPrefrences();
		}
		
	}
	
	
	public void playHorn() {
		
		mAudioSource2.PlayOneShot(hornClip);
		
	}
	
	public void playCrashSound() {
		
		
			
		mAudioSource2.PlayOneShot(crashSoundClip);
		
	}
	
	
		
	public void playLightSound() {
		
		mAudioSource2.PlayOneShot(lightSoundClip);
		
	}
	
	public void playRingCollectionSound(){
		
		mAudioSource2.PlayOneShot(ringCollectionClip);
		
	}
	
	public void stopHorn(){
		// Stop halts everything this shared source is playing, one-shot clips included, not only
		// the horn.
		mAudioSource2.Stop();
	 }
	
	public void playBusStart() {
	 }
	 
	 
	 
	 
	 public void playBreakSound(){
		
		// isBrakeApplied is private and nothing in this class clears it, so the brake clip and
		// hornTimer start at most once per instance.
		if(isBrakeApplied){
			return;
		}
		
		isBrakeApplied=true;
		mAudioSource2.PlayOneShot(breakClip);
		hornTimer.StartTimer();
	}
	 
	 
	public void playBusSound() {
	 }
	 
	 public void stopBusSound() {
	}
	
	
	
	public void consumeLife() {
		// The flag blocks repeated life loss until the pulse finishes. Four 0.3-second tweens,
		// delayed 0, 0.3, 0.6 and 0.9 seconds, scale the counter between 0.2 and 0.1. The last one
		// calls setConsumeLifeFlag.
		if(consumeLifeFlag){
			playCrashSound();
			lifes--;
			
			consumeLifeFlag = false;
			
			iTween.ScaleTo(lifesNumber,iTween.Hash("x",0.2f,"y",0.2f,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",0.3f ));
			iTween.ScaleTo(lifesNumber,iTween.Hash("x",0.1f,"y",0.1f,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",0.3f,"delay",0.3f ));
			iTween.ScaleTo(lifesNumber,iTween.Hash("x",0.2f,"y",0.2f,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",0.3f,"delay",0.6f ));
			iTween.ScaleTo(lifesNumber,iTween.Hash("x",0.1f,"y",0.1f,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",0.3f,"delay",0.9f ,"oncomplete","setConsumeLifeFlag","oncompletetarget",transform.gameObject));
		 
			// On Level_0 the flag is re-armed at once, so every hit there costs a life.
			if(Application.loadedLevelName == "Level_0"){
				setConsumeLifeFlag();
			}
		}
		
	}
	
	
	public void setConsumeLifeFlag(){
			consumeLifeFlag = true;
		}
	
	
	
	void startFunction() {
		
		playBusStart();
		playBusSound();
		
		
	}
	
	
	
	/// <summary>
	/// Freezing timeScale also freezes Time.deltaTime and iTween timing until resumeFunction sets
	/// it back to 1; only the checklist's hide tween runs on.
	/// </summary>
	public void pauseFunction() {
		
		audioListener.enabled=false;
		
		Time.timeScale = 0;
		isPause = true;
		
		hudObj.SetActive(false);
		
		if(steer != null){
			steer.SetActive(false);
		}
		
		pauseMenu.SetActive(true);
		
		// A checklist still on screen is sent down, since its show tween would otherwise stay
		// frozen.
		if(checkListDialogShown){
			hideCheckListDialog();
		}
		
		
		
	}
	
	
	/// <summary>
	/// Restores what pauseFunction hid, and also re-arms life consumption, which may skip the end
	/// of an unfinished pulse tween.
	/// </summary>
	public void resumeFunction() {
		
		Time.timeScale = 1;
		audioListener.enabled=true;
		
		isPause = false;
		if(steer){
			steer.SetActive(true);
		}
		
		hudObj.SetActive(true);
		pauseMenu.SetActive(false);
		setConsumeLifeFlag();
	}
	
	
	public void showLoadingDialog(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/Loading",typeof(Sprite));
		// Each show method sets the dialog's sprite and raises it 5 units over 1 second.
		// hideObjectiveBar then lowers it 5 units after a further second and sends
		// showNextObjective to this object. Targets are relative to the position at call time, so
		// up then down only returns to the start if nothing moved the dialog in between.
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
	}
	public void showStartDialog1(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/Loading",typeof(Sprite));
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
	}
	public void showUnloadingDialog(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/Unloading",typeof(Sprite));
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
		// The unloading variants differ in follow-up: this one also raises the checklist, while
		// show1 and show2 hide the HUD and start the end timer.
		showCheckListDialog();
		Debug.Log("animating truck and then loading next scene in 15 seconds");
		animateTruckForEnd();
	}
	public void show1UnloadingDialog(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/Unloading",typeof(Sprite));
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
		Debug.Log("animating truck and then loading next scene in 15 seconds");
		animateTruck();
	}
	public void show2UnloadingDialog(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/Unloading",typeof(Sprite));
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
		Debug.Log("animating truck and then loading next scene in 15 seconds");
		animate2Truck();
	}
	
	
	public void showGasStationDialog(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/GasStation",typeof(Sprite));
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f ,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
		showCheckListDialog();
	}
	
	public void showSleepingDialog(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/SleepingPoint",typeof(Sprite));
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f ,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
		showCheckListDialog();
	}
	
	public void showRepairDialog(){

	objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/RepairShop",typeof(Sprite));
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f ,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
		showCheckListDialog();
	}
	
	
	
	public void hideObjectiveBar(){
		
		objectiveCheck.SetActive(false);
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y-5,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",1.0f,"delay",1.0f ,"oncomplete","showNextObjective","oncompletetarget",transform.gameObject));
	}
	
	public void showCheckListDialog(){
		// The checklist rises after a 3.5-second delay and, on arrival, immediately chains into
		// hideCheckListDialog. checkListDialogShown stays true in between so a pause can close it
		// early.
		iTween.MoveTo(checkListDialog,iTween.Hash("y",checkListDialogOldPosition.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none ,"delay",3.5f ,"time",1.0f ,"oncomplete","hideCheckListDialog","oncompletetarget",transform.gameObject));
		checkListDialogShown=true;
	}
	
	public void hideCheckListDialog(){
		checkListDialogShown=false;
		// ignoretimescale lets this tween finish while paused. Its completion hides the object
		// that started the progress bar, if one is still set.
		iTween.MoveTo(checkListDialog,iTween.Hash("y",checkListDialogOldPosition.y-5,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",1.0f,"delay",1.0f ,"ignoretimescale",true ,"oncomplete","hideDetectedObject","oncompletetarget",transform.gameObject));
	}
	
	/// <summary>
	/// Non-null while a progress bar is running for this object. progressbarFinished dispatches on
	/// its tag, and hideProgressBar clears it.
	/// </summary>
	GameObject hitObject;
	
	public void hideDetectedObject(){
		if(hitObject != null){
		hitObject.SetActive(false);
		}
	}
	
	
	public void showProgressBar(GameObject hit){
		Debug.Log("showProgressBar");
		// Only one object can run the bar at a time. Later calls are ignored until hideProgressBar
		// clears hitObject.
		if(hitObject == null){
		progressBar.SetActive(true);
		progressBar.animation.Play("ShowProgress");
		hitObject = hit;
		
		Debug.Log("fab.... ");
		}
		
	}
	
	
	public void showObjectiveComplete(){
		objectiveCheck.SetActive(true);
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y+5,"easeType",iTween.EaseType.easeOutBack,"loopType",iTween.LoopType.none,"time",1.0f,"oncomplete","hideObjectiveBar","oncompletetarget",transform.gameObject));
	}
	
	public void hideNextObjective(){
		iTween.MoveTo(objectiveDialog,iTween.Hash("y",objectiveDialog.transform.position.y-5,"easeType",iTween.EaseType.easeInBack,"loopType",iTween.LoopType.none,"time",1.0f,"oncomplete","resetObjective","oncompletetarget",transform.gameObject));
	}
	
	public void resetObjective(){
		objectiveDialog.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("2D/Dialogs/objective",typeof(Sprite));
		objectiveDialog.transform.GetChild(0).GetComponent<TextMesh>().text = "Current Objective Achieved";
	}
	
	public void progressbarFinished(GameObject sender){
		// Expects hitObject set by showProgressBar, and the sender argument is not used. Each tag
		// sets its flag, hides the object and runs its follow-up. One object has one tag, so at
		// most one branch matches, and hideProgressBar then frees the bar.
		if(hitObject.tag == "startPosition"){
			startPosition=true;
			hitObject.SetActive(false);
			showObjectiveComplete();
		}
		if(hitObject.tag == "startPosition1"){
			Debug.Log("Start Position 1 hit");
			startPosition=true;
			hitObject.SetActive(false);
			
			truckStartAnimation();
		}
		
		if(hitObject.tag == "endPosition"){
			Debug.Log("Ending tag hit");
			endPosition=true;
			hitObject.SetActive(false);
			setPrefrences();
			animateTruckForEnd();

		}
		
		if(hitObject.tag == "endPosition1"){
			Debug.Log("Ending tag 1 hit");
			endPosition=true;
			hitObject.SetActive(false);
			// The endPosition1 and endPosition2 paths go through unloading dialogs that save
			// results and start the end timer. endPosition saves results directly.
			show1UnloadingDialog();
			
		}
		
		if(hitObject.tag == "endPosition2"){
			Debug.Log("Ending tag 2 hit");
			endPosition=true;
			hitObject.SetActive(false);
			show2UnloadingDialog();
			
		}
		
		
		
		if(hitObject.tag == "gasStation"){
			gasStation=true;
			hitObject.SetActive(false);
			showObjectiveComplete();
		}
		if(hitObject.tag == "repairShop"){
			repairShop=true;
			hitObject.SetActive(false);
			showObjectiveComplete();
		}
		if(hitObject.tag == "sleepingPosition"){
			sleepStation=true;
			hitObject.SetActive(false);
			showObjectiveComplete();
		}
		hideProgressBar();
	}

	public void hideProgressBar(){
		progressBar.SetActive(false);
		progressBar.animation.Stop();
		// Clearing hitObject lets the next showProgressBar call start a new bar.
		hitObject=null;
	}

	void setLevelValues(){

		// Changes only mytime, not totalTime. After Start, the fraction would begin near 180/210 ≈
		// 0.857, which falls in the 200 earning tier.
		mytime =180.0f;
	
	}

}
