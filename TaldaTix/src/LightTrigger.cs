/*
 * Sets each listed material's emission to grey at Start; TriggerLight turns them all white when
 * on, grey when off.
 */
using UnityEngine;
using System.Collections.Generic;


public class LightTrigger : MonoBehaviour {

	/// <summary>
	/// An empty list makes both methods do nothing.
	/// </summary>
	public List<Material> lightMat = new List<Material>();

	void Start () {
		foreach(Material mat in lightMat){
			mat.SetColor("_EmissionColor",Color.grey);
		}
	}

	public void TriggerLight(bool on){
		if(on){
			foreach(Material mat in lightMat){
				mat.SetColor("_EmissionColor",Color.white);
			}
		}else{
			foreach(Material mat in lightMat){
				mat.SetColor("_EmissionColor",Color.grey);
			}
		}
	}
	

}
