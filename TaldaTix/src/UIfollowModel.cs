/*
 * Keeps a UI panel near the user's gaze. Each frame it measures the angle, in the horizontal
 * plane, between the panel and a point fixed ahead of the head. Once that angle passes MaxAngle it
 * swings the panel around a vertical axis until the gap drops below 5 degrees. The follow
 * coroutine reads the angle field that Update refreshes.
 */
using UnityEngine;
using System.Collections;

public class UIfollowModel : MonoBehaviour {

    public Transform Head;
    public Transform UItarget;

    public float MaxAngle;
    public float RotSpeed;

    private Transform RotAxis;
    private float dis_Head_UI;
    private float angle;


	// Use this for initialization
    void Awake()
    {
        if (Head == null) Head = GameObject.Find("Head").transform;
        if (UItarget == null)
        {
            // With no target assigned, an existing UITarget child of Head is reused, otherwise one
            // is created; Start then places it 30 units along Head's local forward axis.
            if (Head.transform.Find("UITarget") == null)
            {
                GameObject targetObject = new GameObject();
                targetObject.transform.SetParent(Head, false);
                targetObject.name = "UITarget";
                UItarget = targetObject.transform;
            }
            else
                UItarget = Head.transform.Find("UITarget");
        }
    }
	void Start () 
    {
        UItarget.localPosition = new Vector3(0, 0, 30);
        RotAxis = GameObject.Find("CardboardMain").transform;
        dis_Head_UI = Vector3.Distance(transform.position, Head.position);
        
	}

    // Update is called once per frame
    void Update()
    {
        Vector3 V_tar = new Vector3(UItarget.position.x, Head.position.y, UItarget.position.z);
        Vector3 V_UI = new Vector3(transform.position.x, Head.position.y, transform.position.z);
        angle = Vector3.Angle(V_UI - Head.position, V_tar - Head.position);
        if (angle > MaxAngle)
        {
            // Stopping first keeps a single follow coroutine while the angle stays large.
            StopCoroutine("EngleFollow");
            StartCoroutine("EngleFollow");
        }
    }

    IEnumerator EngleFollow()
    {
        while (true)
        {
            Vector3 V_tar = new Vector3(UItarget.position.x, Head.position.y, UItarget.position.z);
            Vector3 V_UI = new Vector3(transform.position.x, Head.position.y, transform.position.z);
            // A positive y here means the panel sits right of the head's forward direction, so it
            // swings about Vector3.down, leftward, otherwise about Vector3.up; speed is angle
            // degrees per second, slowing as the gap closes.
            float fangxiang = Vector3.Cross(Head.forward,V_UI - Head.position).y;
            if (fangxiang>0)
                transform.RotateAround(RotAxis.position, Vector3.down,  angle * Time.deltaTime);
            else
                transform.RotateAround(RotAxis.position, Vector3.up, angle * Time.deltaTime);
            if (angle < 5f)
                break;
            yield return null;
        }
    }
    
}
