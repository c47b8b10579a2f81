/*
 * Holds shared enemy assets and kill counts, passes damage between enemies and the player, and
 * decides when a level is complete. On Start it reads the per-level enemy table and collects the
 * tagged troops and cars under its third child. Each Enemy then reports its kills here, and
 * checkIfLevelComplete compares those counts with the table.
 */
using UnityEngine;
using System;

public class EnemyManager : MonoBehaviour 
{
	public GameObject bullet;
	public GameObject sniperBullet;
	public GameObject explosionParticles;
	public GameObject player;
	private int[,] levelEnemyCount;
	private int[,] levelEnemyKillCount;
	private int levelRow;
	private GameObject [] enemyTroops;
	private GameObject[] enemyCars;
	private int enemyCarKillCount = 0;
	private int enemyTroopsKillCount = 0;
	public SoundManager soundManager;
	public AudioClip enemyShootingClip;
	public AudioClip enemyMissileClip;
	public JoyStickFPSController  joyStickFpsController;
	// Use this for initialization 
	void Start () 
	{
		enableEnemyGroup();
	}
	public void playEnemyShootingClip(bool isHelicopter)
	{
		if (isHelicopter)
		{
			// Helicopters get enemyShootingClip, and all other enemies get enemyMissileClip.
			soundManager.playSoundEffect(enemyShootingClip, 0f);
		}
		else
		{
			soundManager.playSoundEffect(enemyMissileClip, 0f);
		}
	}
	public void updatePlayerHealth(int health)
	{
		joyStickFpsController.updatePlayerHealth(health);
	}
	public void updateEnemyHealth(int health, RaycastHit hit)
	{
		// The hit transform must carry an Enemy component, whose life is reduced by the given
		// amount.
		hit.transform.GetComponent<Enemy>().UpdateLife(health);
	}
	void enableEnemyGroup()
	{
		// The row is GameConstants.levelNo; levels past the last row, 9, take that row. Column 0 is
		// troops and column 1 is cars: level 5 expects 2 troops and 3 cars.
		levelEnemyCount = new int[,]{{0, 2}, {1, 1},{2, 1},{1, 2},{2, 2},{2, 3},{5, 0},{3, 3}, {0, 6}, {4, 3}};
		// Completion checks read this table, not levelEnemyCount, though both hold the same rows.
		levelEnemyKillCount= new int[,]{{0, 2}, {1, 1},{2, 1},{1, 2},{2, 2},{2, 3},{5, 0},{3, 3}, {0, 6}, {4, 3}};
		// Clamps the row, so level 12 still reads row 9.
		levelRow = Math.Min(GameConstants.levelNo, levelEnemyCount.GetLength(0) - 1);
		// Enemies are expected under the third child. Troops and cars are stored in child order,
		// with j and k counting each kind separately.
		GameObject child = transform.GetChild(2).gameObject;
		enemyTroops = new GameObject[levelEnemyCount[levelRow, 0]];
		Debug.Log (levelEnemyCount[levelRow,1] + "level eney cars count*******");
		enemyCars = new GameObject[levelEnemyCount[levelRow, 1]];

		for(int i =0,j=0, k=0; i< child.transform.childCount; i++)
		{
			Debug.Log ("Enemy Manager: Enemy Car Index "+ k);
			if(child.transform.GetChild(i).gameObject.tag == "EnemyTroop")
			{
				enemyTroops[j] = child.transform.GetChild(i).gameObject;
				j++;
			}
			else if(child.transform.GetChild(i).gameObject.tag == "EnemyCar")
			{
				
				enemyCars[k] = child.transform.GetChild(i).gameObject;
				k++;
			}
			
		}
	}
	public void updateCarShotCount()
	{
		enemyCarKillCount++;
	}
	public void updateEnemyKillCount()
	{
		enemyTroopsKillCount++;
	}
	public bool checkIfLevelComplete()
	{
		bool isCarCondition = false;
		bool isManCondition = false;
		// Both kinds must reach their row's count, and a zero entry, such as troops in row 0, is
		// met from the start. Level 5 needs 2 troop kills and 3 car kills.
		if(enemyCarKillCount >= levelEnemyKillCount[levelRow, 1])
		{
			isCarCondition = true;
		}
		if(enemyTroopsKillCount >= levelEnemyKillCount[levelRow, 0])
		{
			isManCondition = true;
		}
		
		if(isCarCondition && isManCondition)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
