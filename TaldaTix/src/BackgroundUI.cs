using UnityEngine;

/// <summary>
/// Has no behaviour; Update is public so it can be called directly.
/// </summary>
public class BackgroundUI : MonoBehaviour {
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	public void Update () {
		
	}
}
