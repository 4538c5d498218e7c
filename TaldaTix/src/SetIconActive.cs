using UnityEngine;

public class SetIconActive : MonoBehaviour {

    private GameObject sibling;
    private GameObject go;

    /// <summary>
    /// sibling is always null in Awake, so every Awake adds a same-named sibling at the same
    /// position and scale. Its ViewActive targets this object.
    /// </summary>
    void Awake()
    {
        go = gameObject;
        if(sibling==null)
        {
            sibling = new GameObject(go.name);
        }
        sibling.transform.parent = go.transform.parent;
        sibling.transform.localPosition = go.transform.localPosition;
        sibling.transform.localScale = go.transform.localScale;
        sibling.AddComponent<ViewActive>();
        sibling.GetComponent<ViewActive>().target = go;
    }
}
