/*
 * Drives an FPS player or a tank turret from a JoyStick and handles shooting and end of game. Each
 * frame joystick deflection becomes yaw and pitch, slower as the gun manager's crosshair value
 * drops, and the Euler angles are then pushed back into fixed windows. Shooting counts the bullet,
 * asks GunsManager to fire, and raycasts from the crosshair to damage tagged enemies through
 * EnemyManager. Death, running out of bullets, time-out and level completion each write a result
 * string to PlayerPrefs under "GameOver" and load the "Game Over" scene.
 */
using UnityEngine;
using System.Collections;

public class JoyStickFPSController : MonoBehaviour {

	private JoyStick joyStick; 
	public GameObject joyStickObject; // joyStick for controlling view
	public GameObject crossHair;
	public GameObject crossHair2;
	private GunsManager gunManager; // gunManger to control gun
	private int maxHealth;
	public EnemyManager enemyManager;
	public TrainController trainController;
	public HudCameraScript hudCameraScript;
	public int playerHealth = 200;
	public bool isTank;
	public Transform TankHead;
	public Transform TankNozel;

	public int hitPower = 100;
	
	private float movementSpeed= 20f;
	public bool testingEnable = true;
	// Use this for initialization
	void Awake()
	{
		// Health grows with the level, e.g. level 2 gives 50+30 = 80; maxHealth keeps this start
		// value for the health bar ratio.
		playerHealth=50+GameConstants.levelNo*15;
		movementSpeed= 20f;
		maxHealth = playerHealth;
		joyStick = joyStickObject.GetComponent<JoyStick>();
		// The GunsManager must sit on this object's first child.
		gunManager = transform.GetChild(0).GetComponent<GunsManager>();
	}

	// Update is called once per frame
	void Update () {


		crossHairMovement ();

	}


	public void updatePlayerHealth(int health)
	{
		// The argument is damage taken, so it is subtracted; reaching 0 or below ends the game.
		playerHealth = playerHealth - health;
		hudCameraScript.updateHealthBar (playerHealth, maxHealth);
		if (playerHealth <= 0) {
			Debug.Log("Game Over");
			gameOver();
		}
	}

	void crossHairMovement()
	{
		// Lower crosshair values turn slower, e.g. a value of 25 gives speed 10 and anything above
		// 50 keeps 20.
		movementSpeed = 20f;
		if (gunManager.getCrossHairValue () <= 10) {
				movementSpeed = 4f;
		} else if (gunManager.getCrossHairValue () <= 20) {
			movementSpeed = 8f;
		} else if (gunManager.getCrossHairValue () <= 30) {
			movementSpeed = 10f;
		} else if (gunManager.getCrossHairValue () <= 40) {
			movementSpeed = 12f;
		} else if (gunManager.getCrossHairValue () <= 50) {
			movementSpeed = 16f;
		}
		// A tank turns its head for yaw and its nozzle for pitch separately, while a soldier turns
		// this whole transform on both axes; y is negated so pushing the stick up pitches upward.
		if (isTank == true) {
			TankHead.Rotate (0, joyStick.GetPosition().x * movementSpeed * Time.deltaTime, 0);
			TankNozel.Rotate (joyStick.GetPosition().y * -movementSpeed * Time.deltaTime, 0, 0);
		} else {
			transform.Rotate(joyStick.GetPosition().y * -movementSpeed*Time.deltaTime,joyStick.GetPosition().x*movementSpeed *Time.deltaTime,0);
		}
		// The movement sound runs only while the stick is deflected on either axis.
		if (joyStick.GetPosition().y != 0 || joyStick.GetPosition().x != 0) {
			gunManager.sManager.playMovementSound ();
		} else {
			gunManager.sManager.stopMovementSound();
		}

		// For the non-tank case the clamping below only runs when the local roll angle is not
		// exactly 0.
		if (transform.localEulerAngles.z != 0 || isTank == true) 
		{
			
			if(isTank == true)
			{

				var angle = TankHead.localEulerAngles;
				var angleHolder = TankNozel.localEulerAngles;				
				// Euler angles read as 0–360, so yaw between 220 and 270 snaps to 270.1 and
				// between 90 and 120 to 89.9, holding the view near ±90° of forward; angles from
				// 120 to 220 are left as they are.
				if (angle.y < 270 && angle.y > 220) {
					angle.y = 270.1f;
				}


				if(angle.y > 90 && angle.y < 120){
					angle.y = 89.9f;
				}
				// Pitch between 240 and 320 snaps to 320, a 40° upward limit, and between 6 and
				// 139 to 6, a 6° downward limit.
				if(angleHolder.x < 320 && angleHolder.x > 240){
					angleHolder.x = 320f;
				} 

				if(angleHolder.x > 6 && angleHolder.x < 139)
				{
					angleHolder.x = 6f;
				}
				// Roll is zeroed because combining yaw and pitch rotations builds it up.
				angle.z = 0;
				
				angleHolder.z = 0;
				TankHead.localEulerAngles = angle;
				TankNozel.localEulerAngles = angleHolder;
			
			}
			else
			{
				var angle = transform.localEulerAngles;
				if (angle.y < 270 && angle.y > 220) {
					angle.y = 270.1f;
				}
				
				if(angle.y > 90 && angle.y < 120){
					angle.y = 89.9f;
				}
				if(angle.x < 320 && angle.x > 240){
					angle.x = 320f;
				} 
				
				if(angle.x > 6 && angle.x < 139)
				{
					angle.x = 6f;
				}
				angle.z = 0;
				transform.localEulerAngles = angle;
			}
						
		}
	}
	




	void rayCastDetect()
	{
		firePlayerBullet ();
		// Range is the gun's power times gunPowerController, e.g. power 50 with the default 2
		// reaches 100 units.
		float power = gunManager.getSelectedGun().GetComponent<Gun>().power;
		Ray ray = new Ray(crossHair.transform.position,transform.TransformDirection(Vector3.forward));
		Debug.DrawRay (crossHair.transform.position,transform.TransformDirection(Vector3.forward)*gunPowerController*power);
		RaycastHit hit;

		
		if (Physics.Raycast (ray ,out hit ,(power*gunPowerController))) {
			if(hit.collider.gameObject.tag == "EnemyTroop" || hit.collider.gameObject.tag == "EnemyCar")
			{
				// A hit enemy must have a child at index 0; it is used here only for the distance
				// log.
				GameObject bulletBlast = hit.collider.transform.GetChild(0).gameObject;
				
				Debug.Log(hit.collider.gameObject.name+"    Distance :   "+Vector3.Distance(hit.point , bulletBlast.transform.position ));
				
				
				// Damage is the fixed hitPower, not the gun's power, which only sets range.
				enemyManager.updateEnemyHealth(hitPower,hit);
				
				if(enemyManager.checkIfLevelComplete())
				{
					Debug.Log("Level Complete");
					
					levelCompleted();
				}
				
			}
		}

	}

	void tankRayCast()
	{

		Debug.Log ("Enemy: Fire bullet Called");
		GameObject bullet = (GameObject)Instantiate (gunManager.playerBullet);
		bullet.transform.parent = crossHair.transform;
		
		bullet.transform.localPosition = Vector3.zero;
		bullet.transform.localRotation = Quaternion.Euler (new Vector3 (90, 0, 0));
		bullet.transform.parent = null;
		float power = gunManager.getSelectedGun().GetComponent<Gun>().power;
		// The tank ray also follows this transform's forward, not TankNozel's.
		Ray ray = new Ray(crossHair.transform.position,transform.TransformDirection(Vector3.forward));
		Debug.DrawRay (crossHair.transform.position,transform.TransformDirection(Vector3.forward)*gunPowerController*power);
		RaycastHit hit;
		
		
		
		if (Physics.Raycast (ray ,out hit ,(power*gunPowerController))) {
			if(hit.collider.gameObject.tag == "EnemyTroop" || hit.collider.gameObject.tag == "EnemyCar")
			{
				
				

				GameObject bulletBlast = hit.collider.transform.GetChild(0).gameObject;
				
				Debug.Log(hit.collider.gameObject.name+"    Distance :   "+Vector3.Distance(hit.point , bulletBlast.transform.position ));
				
				enemyManager.updateEnemyHealth(hitPower,hit);
                
				if(enemyManager.checkIfLevelComplete())
				{
					Debug.Log("Level Complete");

					levelCompleted();
				}
				
			}
		}
	}
	
	
	public float gunPowerController = 2f;
	public void rayCastDetection()
	{
		if (isTank == true) {
				tankRayCast ();
		} else {
			rayCastDetect();
		}
		
		
	}

	void firePlayerBullet()
	{
		Debug.Log ("Enemy: Fire bullet Called");
		GameObject bullet = (GameObject)Instantiate (gunManager.playerBullet);
		// Parenting to the crosshair and then detaching leaves the bullet at the crosshair's world
		// pose, tilted 90° on x.
		bullet.transform.parent = crossHair.transform;
		
		bullet.transform.localPosition = Vector3.zero;
		bullet.transform.localRotation = Quaternion.Euler (new Vector3 (90, 0, 0));
		bullet.transform.parent = null;
	}


	private static bool isFireShooted = false;
	public  void startFire()
	{
		Debug.Log ("start fire bool values ************" + isFireShooted);
		// The flag is static, so it is shared by every instance; when it is set this call stops
		// firing and clears it after 0.5 s.
		if (!isFireShooted) {
			gunManager.startFire ();
			if (isTank == true) {
				// In tank mode the animation lives on the great-grandparent; otherwise on the
				// direct parent.
				transform.parent.parent.parent.animation.Play();
			} else {
				transform.parent.animation.Play ();
			}
			StopCoroutine (fire ());
		}
		else
		{
			stopFire();
			StartCoroutine(fire());
		}


	}

	IEnumerator fire()
	{
		yield return new WaitForSeconds (0.5f);
		isFireShooted = false;
	}

	public  void stopFire()
	{
		 
			
		gunManager.stopFire ();
		if (isTank == true) {
			transform.parent.parent.parent.animation.Stop ();
		} else {
			transform.parent.animation.Stop ();
		}
	}

	public void shoot()
	{
		Gun gun = getGun();
		// A gun still mid-shot blocks the whole call, so no bullet is counted.
		if (gun.isBulletShot) { // checking isBulletShot only if it is true then return if it is false then go forward
			return;
		}
		GameConstants.bulletShot++;
		gunManager.shoot();
		rayCastDetection();
		// The raycast runs first, so a final shot that completes the level sets
		// isObjectiveCompleted before this check, e.g. with a budget of 10 the 10th shot ends the
		// game only if the objective is still open.
		if ( GameConstants.bulletCountForLevel <= GameConstants.bulletShot && TargetManager.isObjectiveCompleted == false) {
				gameOver();
		} 
	
	}
	// calling to the Gun Manager and returns the gun Selected object in the Game
	public Gun getGun()
	{
		return gunManager.getSelectedGun().GetComponent<Gun>();
	}
	// calling the gunManger to toggle scope  and return to the same old position during realod 
	public void enableScope()
	{
		gunManager.enableScope();
	}
	
	// TargetManger calling this function to success Mission full Screen
	public void levelCompleted()
	{
		// Setting the flag before loading lets shoot's bullet-budget check see the completion.
		TargetManager.isObjectiveCompleted = true;
		PlayerPrefs.SetString("GameOver", "LevelComplete");
		Application.LoadLevel("Game Over");
		//load Game_Over_Scene Show sucess displaying full Screen
		
		
	}
	
	// enemyManager calling this function on Game Over from death from enemy
	
	public void gameOver()
	{
		PlayerPrefs.SetString("GameOver", "Crash");
		Application.LoadLevel("Game Over");
		//load gameOver scene (Show failure displaying full Screen)
		
	}

	public void timesUp()
	{
		//load gameOver scene (Show failure displaying full Screen)
		PlayerPrefs.SetString("GameOver", "TimeUp");
		Application.LoadLevel("Game Over");
		
	}

	public void toggleTrainStart()
	{
		trainController.isStoped = !trainController.isStoped;
	}
}
