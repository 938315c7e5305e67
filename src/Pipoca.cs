/*
 * Launches a spinning projectile up and to the right, pulls it down each frame and damages the
 * player on contact. On hitting the ground, or when the game ends, it swaps its sprite and
 * destroys itself 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;


public class Pipoca : MonoBehaviour {

	bool toDie;

	float vel = 10;
	private AudioClip explode;


	void Start () {
		rigidbody.velocity = Vector3.right*vel+Vector3.up*25;
		rigidbody.angularVelocity = new Vector3(0,0,1)*-40;
	}
	
	void Update () {
		if(Player.fimGame && !toDie){Die();}

		if(Est.paused || Est.freeze){return;}

		if(toDie){return;}

		// Gravity is added here at 45 units per second squared, so it halts while paused or
		// frozen.
		rigidbody.velocity += Vector3.down*45*Time.deltaTime;

	}

	private void Die(){
		
		// toDie makes this run once and stops the later Update steps.
		toDie = true;
		collider.isTrigger = true;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.position += Vector3.down*1.5f;
		GetComponent<tk2dSprite>().SetSprite("pipoca2");
		gameObject.layer = 1;
		setTimeout(dead,0.3f);

	}
	private void dead(){
		Destroy(gameObject);
	}

	private void OnCollisionEnter(Collision c){
		CheckCollision(c);	
	}
	private void OnCollisionStay(Collision c){
		CheckCollision(c);	
	}
	private void CheckCollision(Collision c){
		switch(c.gameObject.tag){
			case "Player":
				c.gameObject.GetComponent<Player>().Hit(5);
				// Becoming a trigger ends collision callbacks, so OnCollisionStay doesn't apply
				// the 5 damage again each frame.
				collider.isTrigger = true;
				break;
			case "chao":
				Die();
				break;
		}
	}

	#region setTimeout
	//=======================
	//=== sistema de timeouts
	public void setTimeout(metodo a,float tempo){
		StartCoroutine(SETTIMEOUT(a,tempo));
	}
	
	public IEnumerator SETTIMEOUT(metodo a,float tempo){
		yield return new WaitForSeconds(tempo);
		a();
	}
	#endregion

}
