/*
 * Asks the Player on the "heroi" object to restart.
 */
using UnityEngine;

public class BtRestart : MonoBehaviour {

	public void onClick(){
		print("restart");
		GameObject.Find("heroi").GetComponent<Player>().Restart();
	}

}
