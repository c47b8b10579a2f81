/*
 * Turns an object into a draggable stick that reports its offset from a rest position. On press it
 * records where the pointer ray meets a camera-facing plane through the object. On drag the object
 * follows the pointer, limited to radius from the rest point, and on release it snaps back. On iOS
 * and Android only the finger whose touch began on this object's collider drives it. Elsewhere the
 * left mouse button drives it anywhere on screen, and GetPosition turns the displacement into a
 * scaled input vector.
 */
using UnityEngine;

public class JoyStick : MonoBehaviour {

    /// <summary>
    /// World rest position captured in Start; it is the centre of the drag clamp and the point the
    /// stick returns to on release.
    /// </summary>
    private Vector3 oldPosition;
	public float radius = 3;
	public GameObject cameraObject;
	public bool joystickEnabled = true;
	private Camera _camera;
	private float dist;
    private Vector3 v3Offset;
    private Plane plane;
    private float distanceOffset;
	
	public bool isVertical;
	public bool isHorizontal;
	public int btnIndex;
	private Ray ray; 
	private RaycastHit hit; 
	/// <summary>
	/// -1 means no finger is captured; it is compared against each touch's integer fingerId so
	/// other fingers cannot move the stick.
	/// </summary>
	private float fingerId=-1;
	// Use this for initialization
	void Start () {
		oldPosition = transform.position;
		_camera = cameraObject.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		if(joystickEnabled)
		{
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
           	Debug.Log("Player is in device");
           	for (int i = 0; i < Input.touchCount; ++i) 
   			{
        		ray = _camera.ScreenPointToRay (Input.GetTouch(i).position);
        		if (Input.GetTouch (i).phase == TouchPhase.Began) {
               		if (Physics.Raycast (ray, out hit)) { 
                  		if (hit.collider != null)
                   		{
                   			if(hit.collider.transform == this.transform)
	                   		{
	                   			fingerId = Input.GetTouch(i).fingerId;
		                   		Debug.Log("Collider hit on Touch Begin:"+hit.collider.transform.name+"--fingeid:"+fingerId);
								OnMouseDownEvent(Input.GetTouch(i).position);
							}
	                   	}
		            }
				}
			
				if(Input.GetTouch(i).phase == TouchPhase.Moved)
				{
                	if(Input.GetTouch(i).fingerId == fingerId)
                	{
                		OnMouseDragEvent(Input.GetTouch(i).position);
                	}
				}
			
				if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
				{
               		if(Input.GetTouch(i).fingerId == fingerId)
               		{
	               		OnMouseUpEvent(Input.GetTouch(i).position);
	               		fingerId = -1;
					}
				}
		   	}
        }
        else
        {
        	ray = _camera.ScreenPointToRay(Input.mousePosition);	
	       	if(Input.GetMouseButtonDown(0)){
		   		OnMouseDownEvent(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
	       	}
	       
	       	if(Input.GetMouseButton(0)){
		   		OnMouseDragEvent(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
	       	}
	       
	       	if(Input.GetMouseButtonUp(0)){
		   		OnMouseUpEvent(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
	       	}
        }
	}
		
	}
	public Vector3 GetPosition()
	{
		// Full deflection maps to magnitude 1.5, e.g. radius 3 and the stick 3 units right gives
		// (1.5,0,0), half-way gives (0.75,0,0).
		return  ((transform.position-oldPosition)/radius)*1.5f;
	}

    void OnMouseDownEvent(Vector2 touch)
    {
        // The plane is set only on press and reused by every drag, so dragging stays on the plane
        // chosen when the grab began.
        plane.SetNormalAndPosition(_camera.transform.forward, transform.position);
        var ray = _camera.ScreenPointToRay(touch);
        float planeDist;
        plane.Raycast(ray, out planeDist);
        // Keeping the grab offset stops the stick from jumping to centre under the pointer.
        v3Offset = transform.position - ray.GetPoint(planeDist);
    }
    
    void OnMouseDragEvent(Vector2 touch)
    {
        var ray = _camera.ScreenPointToRay(touch);
        float planeDist;
        plane.Raycast(ray, out planeDist);
        var mouseRayPosition = ray.GetPoint(planeDist);
        Vector3 rv3Offset=mouseRayPosition + v3Offset;
        Vector3 newPosition=rv3Offset- oldPosition;
        // Clamp worked through: radius 3 and a requested displacement of (4,3,0), magnitude 5,
        // becomes (2.4,1.8,0).
        transform.position =oldPosition+ Vector3.ClampMagnitude(newPosition,radius);
		if(isVertical&&!isHorizontal)
		{
			
			// Axis locking is applied in parent-local space after the world-space clamp; with both
			// flags equal no axis is locked.
			transform.localPosition = new Vector3(0,transform.localPosition.y,transform.localPosition.z);
		}
		else if(isHorizontal&&!isVertical)
		{
			transform.localPosition = new Vector3(transform.localPosition.x,0,transform.localPosition.z);
		}
		else
		{
			transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
		}
    }
    
    void OnMouseUpEvent(Vector2 touch)
    {
        // Returning to the rest position makes GetPosition yield zero until the next drag.
        transform.position = oldPosition;
    }
}
