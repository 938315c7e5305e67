/*
 * Each click flips the game's pause state through Est.
 */
using UnityEngine;

public class BtPause : MonoBehaviour {

	public void onClick(){
		if(Est.paused)
			Est.Unpause();
		else
			Est.Pause();
	}
	
}
