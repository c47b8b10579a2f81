/*
 * Drives one enemy that aims at the player, fires on a timer while it is near the start of its
 * waypoint path, and dies when its life runs out. Update decides when to fire or stop, the shoot
 * coroutine fires one bullet per delay, and UpdateLife reports each death to the EnemyManager
 * found two levels up the hierarchy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour 
{
	public bool isActive;
	public bool isShootingActive;
	public float shootingRange;
	public float delayBetweenShoot;
	public bool continuousShoot;
	public bool isMoveable;

	public int life = 100;
	public int hitPower;

	private GameObject player;
	private GameObject bullet;
	private EnemyManager enemyManager;
	private bool isDead;
	public bool isHelicopter;

	public GameObject externalGun;
	// Use this for initialization
	void Start ()
	{
		isDead = false;
		// Child 0 is never fired itself; its local position anchors every bullet this enemy
		// spawns.
		bullet = transform.GetChild(0).gameObject;
		Debug.Log (bullet.name + " bullets name*******");
		// The enemy must sit two levels below the object holding EnemyManager, and the player
		// reference comes from that manager.
		enemyManager = transform.parent.parent.GetComponent<EnemyManager>();
		player = enemyManager.player;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isDead)
		{
			return;
		}
		// When an external gun is set, only the gun turns toward the player and the body keeps its
		// rotation.
		if(externalGun)
		{
			externalGun.transform.LookAt(player.transform);
		}
		else
		{
			transform.LookAt(player.transform);
		}
		float distance = Vector3.Distance(player.transform.position, transform.position);
		// Firing starts only within range and before waypoint node 2. isShootingActive stays true
		// through the delay, so Update does not start another coroutine every frame.
		if (!isShootingActive && (distance < shootingRange) && gameObject.GetComponent<Way_Points>().currentNodeIndex < 2)
		{
			fire();
		}
		if(isShootingActive && (distance >= shootingRange) && gameObject.GetComponent<Way_Points>().currentNodeIndex > 2)
		{
			stopShooting();
		}
		// Past node 2, shooting always stops, whatever the distance.
		if(gameObject.GetComponent<Way_Points>().currentNodeIndex>2)
		{
			stopShooting();
		}
		
	}
	public void stopShooting()
	{
		isShootingActive = false;
		StopAllCoroutines();
	}
	public void fire()
	{
		isShootingActive = true;
		StartCoroutine(shoot());
		
	}
	/// <summary>
	/// Fires a single shot after the delay and then clears the flag, so the next Update starts
	/// another. With a 2 second delay, an enemy in range fires about every 2 seconds.
	/// </summary>
	IEnumerator shoot()
	{
		yield return new WaitForSeconds(delayBetweenShoot);
		fireBullet();
		isShootingActive = false;
	}
	public void fireBullet()
	{
		Debug.Log("Enemy: Fire bullet Called");
		// The player loses hitPower on every shot, wherever the bullet goes.
		enemyManager.playEnemyShootingClip(isHelicopter);
			enemyManager.updatePlayerHealth(hitPower);
			GameObject bulletClone;
			if(!isHelicopter)
			{
				bulletClone = (GameObject)Instantiate(enemyManager.bullet);
				 bulletClone.transform.parent = transform;
				// Ground enemies spawn the bullet 5 units below the anchor in local space, while
				// helicopters use the anchor as it is.
				Vector3 temp = new Vector3(bullet.transform.localPosition.x, bullet.transform.localPosition.y-5f, bullet.transform.localPosition.z); 
				bulletClone.transform.localPosition = temp;
			}
			else
			{
				bulletClone = (GameObject)Instantiate(enemyManager.sniperBullet);
				
				bulletClone.transform.parent = transform;
				bulletClone.transform.localPosition = bullet.transform.localPosition;
			}
			
			bulletClone.transform.LookAt(enemyManager.player.transform.position);
	}
	public void UpdateLife(int lifeVar)
	{
		life = life - lifeVar;
		if (life <=0)
		{
			stopShooting();
			// isDead makes a death count only once, even if more damage arrives before
			// destruction. With life 100 and hits of 30, life goes 70, 40, 10, -20, and the fourth
			// hit kills.
			if (!isDead)
				{
					isDead = true;
				// Any tag other than EnemyTroop counts as a car kill and stops waypoint movement.
				if(gameObject.tag == "EnemyTroop")
				{
					enemyManager.updateEnemyKillCount();
				}
				else
				{
					GetComponent<Way_Points>().enabled = false;
					enemyManager.updateCarShotCount();
				}
				GameObject explosion = Instantiate(enemyManager.explosionParticles, transform.position, transform.rotation) as GameObject;
				Destroy(gameObject, 0f);
				// The explosion outlives the enemy by 1.5 seconds.
				Destroy(explosion, 1.5f);
			}
		}
	}
	private void OnCollisionEnter(Collision collision)
	{
		
	}
}
