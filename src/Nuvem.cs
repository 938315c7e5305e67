/*
 * Drifts a cloud right at 5 to 9 units per second, wrapping it to the left once past x = 160.
 */
using UnityEngine;

public class Nuvem : MonoBehaviour {

	float vel;

	void Start () {
		vel = Random.Range(5,10);
	}
	
	void Update () {
		if(Est.paused || Est.freeze){return;}
		transform.position += Vector3.right*vel*Time.deltaTime;

		if(transform.localPosition.x>160){
			transform.localPosition = new Vector3(-55,Random.Range(50,180),9);
		}
	}
}
