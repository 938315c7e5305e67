using UnityEngine;

public class Smasher : MonoBehaviour {
	// Set by Player when the basse part hits: that part stays harmless (layer 1) until it runs out.
	public float timetoLayer = 0;

	void Update () {
		if(Est.paused || Est.freeze)return;
		if(timetoLayer > 0){
			timetoLayer -= Time.deltaTime;
			if(timetoLayer <= 0){
				transform.Find("basse").gameObject.layer = 0;
			}
		}
	}
}
