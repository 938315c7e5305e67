/*
 * Leaves play: resets time scale, then loads the "inicial" scene.
 */
using UnityEngine;

public class BtHome : MonoBehaviour {

	public void onClick(){
		Time.timeScale = 1;
		Application.LoadLevel("inicial");
	}
	
}
