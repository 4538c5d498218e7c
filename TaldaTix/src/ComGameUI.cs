/*
 * Hides the CG window at start; ShowCG opens it and hands the type to its OutcarCG component.
 */
using UnityEngine;
using UnityEngine.UI;
public class ComGameUI : MonoBehaviour
{
    public GameObject window_CG;
    public GameObject Window_saler;

    void Start()
    {
        window_CG.SetActive(false);
    }

    public void ShowCG(string _type){
        window_CG.SetActive(true);
        window_CG.GetComponent<OutcarCG>().ShowCGtextureInfo(_type,true);
    }

}
