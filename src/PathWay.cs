/*
 * Treats this object's children as ordered waypoints and draws magenta lines between them, in edit
 * mode too.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PathWay : MonoBehaviour 
{
	public Transform[] nodes;    
	public bool isCircular;



	// Use this for initialization
	void Start () 
	{
		
		Transform[] allWayPoints = GetComponentsInChildren<Transform>();
		// The parent's own transform is returned first, so it is skipped.
		nodes = new Transform[allWayPoints.Length - 1];
		
		
		for (int i = 0; i < nodes.Length; i++)
		{
			nodes[i] = allWayPoints[i + 1];
		}				
	}





	// Update is called once per frame
	void Update () {

		for (int i = 0; i < nodes.Length - 1; i++)
			Debug.DrawLine(nodes[i].position - Vector3.down, nodes[i + 1].position - Vector3.down, Color.magenta);					
	}
}
