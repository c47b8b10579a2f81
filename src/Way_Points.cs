using UnityEngine;

public class Way_Points : MonoBehaviour
{
    public Transform objectToMoveTowards;
    public PathWay path;
    public float speed;
    public float turnSpeed;
    public int currentNodeIndex;
    private Transform currentNodeTransform;
    public bool isCustomStart;
    private bool follow = true;
    // Use this for initialization
    void Start()
    {
        follow = false;
        Debug.Log("TrainWayPointFollow starts");
        if (isCustomStart) // starts with custom node
        {
            setCustomStartNode(this.objectToMoveTowards.gameObject);
        }
        else
        {
            currentNodeTransform = path.nodes[currentNodeIndex].transform;
        }
        objectToMoveTowards = currentNodeTransform;
        follow = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (follow)
        {
            float rotationSpeed = Mathf.Clamp01(turnSpeed * Time.deltaTime);
            this.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(objectToMoveTowards.position - transform.position), rotationSpeed);

            float pathSpeed = speed * Time.deltaTime;
            // Moves along the current facing, not straight at the node, so turns curve.
            this.transform.position += transform.forward * pathSpeed;
            Debug.DrawLine(this.transform.position, objectToMoveTowards.position, Color.cyan);

            // checking if reaching end of the current node
            checkAndChangeNextNode();
            checkPointsToSpeedUP();
        }

    }
    private void checkAndChangeNextNode()
    {
        if ((transform.position - path.nodes[currentNodeIndex].transform.position).magnitude < 2f)
        {
            currentNodeIndex++;
            if (currentNodeIndex < path.nodes.Length)
            {
                objectToMoveTowards = path.nodes[currentNodeIndex];
            }

        }
        // The wrap happens once the last node is reached, so on a circular path the index never
        // stays past the end and the stop check below does not fire.
        if (path.isCircular) // if moving cicular - starting over once done with the path
        {
            int lastIndex = path.nodes.Length - 1;
            if (currentNodeIndex > lastIndex)
            {
                currentNodeIndex = 0;
                objectToMoveTowards = path.nodes[currentNodeIndex];
                currentNodeTransform = path.nodes[currentNodeIndex].transform;
            }
        }
        // stop the movement when reached to the end of the path
        if (currentNodeIndex >= path.nodes.Length)
        {
            // Step back to the last valid index so path.nodes[currentNodeIndex] stays in range;
            // disabling the component ends Update.
            currentNodeIndex--;
            enabled = false;
        }
    }
    // public using this function to set new path/new starting node
    public void setNewPath(PathWay path_)
    {
        Debug.Log("setting New Path for" + gameObject.name);
        this.path = path_;
        currentNodeIndex = 0;
        objectToMoveTowards = path.nodes[currentNodeIndex];
        currentNodeTransform = path.nodes[currentNodeIndex].transform;
        // Movement stays halted until setCustomStartNode sets follow back to true.
        follow = false;
    }
    public void setCustomStartNode(GameObject customStartNode)
    {
        Debug.Log("setting new path with custom node");
        for (int index = 0; index < path.nodes.Length; index++)
        {
            if (customStartNode.name == path.nodes[index].name)
            {
                Debug.Log("---->customNodeIndex:" + index);
                currentNodeIndex = index; //making index current index
                objectToMoveTowards = path.nodes[index];
                currentNodeTransform = objectToMoveTowards.transform;
                break;
            }
        }
        follow = true;
    }
    private void checkPointsToSpeedUP()
    {
        // Index 3 or more means the third node has been passed. These values overwrite the
        // inspector's speed and turnSpeed every frame.
        if (currentNodeIndex > 2)
        {
            speed = 140;
            turnSpeed = 15;
        }
        else
        {
            speed = 70;
            turnSpeed = 10;
        }
    }
}
