using UnityEngine;

public class SetIconActive : MonoBehaviour {

    private GameObject instance;
    private GameObject go;

    /// <summary>
    /// instance is always null in Awake, so every Awake adds a same-named sibling at the same
    /// position and scale. Its ViewActive targets this object.
    /// </summary>
    void Awake()
    {
        go = gameObject;
        if(instance==null)
        {
            instance = new GameObject(go.name);
        }
        instance.transform.parent = go.transform.parent;
        instance.transform.localPosition = go.transform.localPosition;
        instance.transform.localScale = go.transform.localScale;
        instance.AddComponent<ViewActive>();
        instance.GetComponent<ViewActive>().target = go;
    }
}
