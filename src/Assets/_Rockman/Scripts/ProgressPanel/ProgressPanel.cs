/*
 * Overlay that deactivates itself at Start; Show moves it to local z -500 and activates it, and
 * IsShow reports activeSelf.
 */
using UnityEngine;

public class ProgressPanel : MonoBehaviour {
	
	void Awake(){
		GlobalObj.progressPanel = this;
	}
	
	void Start(){
		gameObject.SetActive(false);
	}
	
	public void Show(){
		gameObject.transform.localPosition = new Vector3( 0, 0, -500);
		gameObject.SetActive(true);
	}
	
	public void Hide(){
		gameObject.SetActive(false);
	}
	
	public bool IsShow(){
		return gameObject.activeSelf;	
	}
}
