/*
 * Shows one gun chosen from this object's children and forwards scope, fire and sound calls to its
 * Gun component. Awake must run first: it hides every child, activates the one at
 * GameConstants.gunIndex and caches that Gun. The scope toggle swaps crosshair for scope view.
 */
using UnityEngine;

public class GunsManager : MonoBehaviour {

private GameObject[] guns;
private Gun gun;

public GameObject scopeButton;
public GameObject gunParticles;
public GameObject crossHair;
public GameObject scope;
public Camera crossHairCamera;
public SoundManager sManager;
public GameObject bulletShots;
public GameObject zoomLever;
public JoyStickFPSController joyStickFpsController;
bool isScopeEnable;

public GameObject playerBullet;

	void Awake () {
	GameConstants.bulletShot=0;	
		// Every child counts as a gun. Hiding them all first leaves only the indexed one active.
		// gunIndex must lie between 0 and childCount-1, or the lookup below throws.
		guns=new GameObject[this.transform.childCount];
		for(int i=0;i<this.transform.childCount;i++){
			guns[i]=this.transform.GetChild(i).gameObject;
			guns[i].SetActive(false);
		}
		
		
		
		Debug.Log(GameConstants.gunIndex + "******************game index");
		guns[GameConstants.gunIndex].SetActive(true);
		
		gun=guns[GameConstants.gunIndex].GetComponent<Gun>();
		
		isScopeEnable=false;
		
		bulletShots.GetComponent<TextMesh>().text=GameConstants.bulletShot+"/"+GameConstants.bulletCountForLevel;
		
	}
	
	
	
	
	public GameObject getSelectedGun()
	{
		return guns[GameConstants.gunIndex];
	}
	
	public void enableScope()
	{
		// Scope mode can only be entered with a scoped gun. Leaving it resets the field of view to
		// 60 and the zoom lever's local y to 0, then shows the crosshair and the gun's first child
		// again.
		if(!isScopeEnable)
		{
			
			if(gun.isScoped)
			{
				isScopeEnable=true;
				crossHair.SetActive(false);
				scope.SetActive(true);
				gun.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		else
		{
			crossHairCamera.fieldOfView=60;
			Vector3 temp=zoomLever.transform.localPosition;
			temp.y=0;
			zoomLever.transform.localPosition=temp;
			isScopeEnable=false;
			crossHair.SetActive(true);
			scope.SetActive(false);
			gun.transform.GetChild(0).gameObject.SetActive(true);	
		}
	}
	
	public bool getScopeStatus()
	{
		return isScopeEnable;
	}
	
	
	public float getCrossHairValue()
	{
		return crossHairCamera.fieldOfView;
	}
	
	
	public float getScopePower()
	{
		return gun.scopePower;
	}
	
	
	public void shoot()
	{
		sManager.playShootSound(gun.getAudioClip());
		// Only refreshes the label, for example "3/10". The counter itself is changed elsewhere.
		bulletShots.GetComponent<TextMesh>().text=GameConstants.bulletShot+"/"+GameConstants.bulletCountForLevel;
		
	}
	
	
	public bool isInShoot()
	{
		return gun.isBulletShot;
	}
	
	
	
	public void startFire()
	{
		gun.fire();
	}
	
	public void stopFire()
	{
		gun.stopFire();
	}
	

	public void shootRayCastToEnemy(){
		
		joyStickFpsController.rayCastDetection();
	}
}
