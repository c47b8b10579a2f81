/*
 * Makes one shot with sound and effects per fire call while its animation plays, and hands hit
 * detection to the GunsManager on its parent. fire and stopFire toggle isShooting, so repeated
 * calls neither restart the animation nor stop it twice. shoot spawns muzzle particles and a
 * cartridge, then asks the manager to raycast.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {


	public int magazineCapacity = 10;
	public float power;
	public float accuracy;
	public float fireRate;
	public AudioClip aClip;
	public AudioClip reloadClip;
	public float scopePower;
	private int bulletShots;
	public Transform muzzlePosition;
	private GunsManager gManager;
	public bool isScoped;
	private bool isShooting;
	public GameObject catridge;
	public GameObject cartridgePosition;
	private Animation gunAnimation;
	public bool isBulletShot;
	private GameObject fireParticles;
	// Use this for initialization
	void Awake()
	{
		bulletShots = 0;
	}
	void Start ()
	{
		isBulletShot = false;
		// The gun must be a direct child of the object holding GunsManager.
		gManager = transform.parent.gameObject.GetComponent<GunsManager>();
		
	}
	
	public void fire()
	{
		if(!isShooting)
		{
			isShooting = true;
			// Uses the legacy Animation component and plays the clip named GunAnimation at 1.5
			// times speed.
			transform.animation["GunAnimation"].speed =1.5f;
			transform.animation.Play();
			shoot();
		}
	}
	public void stopFire()
	{
		if(isShooting)
		{
			isShooting = false;
			transform.animation.Stop();
		}
	}
	public void shoot()
	{
		Debug.Log("Shoot Called");
		gManager.sManager.playShootSound(aClip);
		fireParticles = (GameObject)Instantiate(gManager.gunParticles);
		fireParticles.transform.parent = transform;
		fireParticles.transform.position = muzzlePosition.position;
		fireParticles.transform.rotation = muzzlePosition.rotation;
		GameObject cartridgeInst = (GameObject)Instantiate(catridge); 
		cartridgeInst.transform.parent = transform;
		// The cartridge is parented to the gun and takes cartridgePosition's local position and
		// rotation.
		cartridgeInst.transform.localPosition = cartridgePosition.transform.localPosition; 
		cartridgeInst.transform.localRotation = cartridgePosition.transform.localRotation; 
		gManager.shootRayCastToEnemy();
		// The particles are removed after 0.05 seconds, leaving only a brief flash, while the
		// cartridge clone is not destroyed here.
		StartCoroutine(removeParticle(fireParticles));

	}
	IEnumerator gunCoolDown(float time)
	{
		
		yield return new WaitForSeconds(time);
		isBulletShot = false;
		
	}
	
	public void enableShoot(bool isShoot)
	{
		
	}
	IEnumerator removeParticle(GameObject obj)
	{
		yield return new WaitForSeconds(0.05f);
		Destroy(obj);
	}

	public AudioClip getAudioClip()
	{
		return aClip;
	}
}
