/*
 * A ball that rolls and bounces through the level, hurts the player on contact, can drain into a
 * hole and come back out of another, and removes itself after dying. Start adds it to Est.numBalls
 * and Die subtracts it, so the thrower can cap how many are alive. Start launches it, Update adds
 * extra gravity, and collision callbacks reshape the velocity according to the other object's tag.
 * Delayed steps (removal, leaving a hole) go through setTimeout, which runs a delegate after a
 * coroutine wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class Bola : MonoBehaviour {
	/// <summary>
	/// Row index into Est.posEscadas, taken from the name of the last short-named "chao" object
	/// touched minus one (a floor named "2" gives 1).
	/// </summary>
	int floor = 0;
	bool toDie = false;
	/// <summary>
	/// Horizontal speed that every floor and wall contact resets the ball to, keeping its
	/// direction.
	/// </summary>
	float vel = 18;
	/// <summary>
	/// Lowered by one per wall contact; Update calls Die once it reaches zero.
	/// </summary>
	int life = 15;
	Transform buraco;
	public int typeX = 0;
	AudioSource audio;
	AudioClip explode;
	
	void Start () {
		audio = GetComponent<AudioSource>();
		explode = Resources.Load("Sons/explodebola") as AudioClip;
		
		Est.numBalls++;
		GetComponent<tk2dSpriteAnimator>().Play("idle");
		// Level pattern 1 launches left at 1.3 × 18 = 23.4 with 25 upward; every other pattern
		// launches right at 18 with 10 upward.
		if(Est.level % 3 == 1){
			GetComponent<Rigidbody>().velocity = Vector3.left * vel * 1.3f + Vector3.up * 25;
		}else{
			GetComponent<Rigidbody>().velocity = Vector3.right*vel + Vector3.up * 10;
		}
		typeX = 1;
		// With typeX at 1 the ball is tinted light blue, scaled to 80%, and floor landings give it
		// a 45 upward bounce.
		if(typeX == 1){
			GetComponent<tk2dSprite>().color = new Color(.7f,.7f,1,1);
			transform.localScale = transform.localScale *0.8f;
		}
	}
	
	void FixedUpdate(){
		if(Est.paused || Est.freeze) return;
		if(toDie)return;
		if(floor >= 0){
			// Within 3 units horizontally of the x stored for this level pattern and floor (scaled
			// by Est.asw × 0.1), the ball loses 2% of its speed each physics step and is pulled
			// down by 1.8.
			if(Mathf.Abs(transform.localPosition.x - Est.posEscadas[Est.level % 3][floor] * Est.asw *0.1f) < 3){
				GetComponent<Rigidbody>().velocity *= 0.98f;
				GetComponent<Rigidbody>().velocity += Vector3.down * 1.8f;
			}
		}
	}
	
	void Update () {
		// This runs before the pause check, so ending the game removes every ball even while
		// paused.
		if(Player.fimGame && !toDie)Die();
		if(Est.paused || Est.freeze) return;
		if(toDie)return;
		if(life <= 0)Die();
		// Scale at or below 0.1 means the ball is hidden inside a hole, so the extra 70 units/s²
		// fall stops until ReposicionaBola2 restores the scale.
		if(transform.localScale.x > 0.1f){
			GetComponent<Rigidbody>().velocity += Vector3.down * 70 * Time.deltaTime;
		}
		
	}
	
	/// <summary>
	/// Making the collider a trigger and zeroing both velocities stops it from pushing anything
	/// while the die animation plays for 0.3 s.
	/// </summary>
	void Die(){
		Est.numBalls--;
		toDie = true;
		GetComponent<Collider>().isTrigger = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<tk2dSpriteAnimator>().Play("die");
		// No explosion sound at game end, when all balls die together.
		if(!Player.fimGame)audio.PlayOneShot(explode);
		setTimeout(dead, 0.3f);
		
	}
	
	void dead(){
		Destroy(gameObject);
	}
	
	void OnCollisionEnter(Collision c){
		CheckCollision(c);
	}
	void OnCollisionStay(Collision c){
		CheckCollision(c);
	}
	/// <summary>
	/// Normals with y below 0.2 mean a side hit rather than a landing, so those contacts leave the
	/// velocity alone (except a side hit on a long-named floor).
	/// </summary>
	void CheckCollision(Collision c){
		switch(c.gameObject.tag){
			case "Player":
				c.gameObject.GetComponent<Player>().Hit(1);
				Die();
				break;
			case "rollt":
			case "rolltt":
				audio.Play();
				if(c.contacts[0].normal.y < 0.2f)break;
				if(typeX  == 0){
					// Only the sign of the current x speed is kept: −5 becomes −18, 3 becomes 18.
					GetComponent<Rigidbody>().velocity = new Vector3((GetComponent<Rigidbody>().velocity.x > 0?1:-1) * vel, 0, GetComponent<Rigidbody>().velocity.z);
				}else{
					GetComponent<Rigidbody>().velocity = new Vector3((GetComponent<Rigidbody>().velocity.x > 0?1:-1) * vel, 45, GetComponent<Rigidbody>().velocity.z);
				}
			break;
			case "chao":
				audio.Play();
				// A long-named floor hit from the side pushes the ball 0.8 forward and 1.5 up and
				// sends it back the other way with a 45 bounce; names of two characters or fewer
				// must parse as integers or int.Parse throws.
				if(c.gameObject.name.Length > 2){
					if(c.contacts[0].normal.y < 0.2f){
						transform.position += new Vector3((GetComponent<Rigidbody>().velocity.x > 0?1:-1) * 0.8f, 1.5f, 0);
						GetComponent<Rigidbody>().velocity = new Vector3((GetComponent<Rigidbody>().velocity.x > 0?1:-1) * -vel, 45, GetComponent<Rigidbody>().velocity.z);
						break;
					}
				}else{
					floor = int.Parse(c.gameObject.name)-1;
				}
				if(c.contacts[0].normal.y < 0.2f)break;
				if(typeX  == 0){
					GetComponent<Rigidbody>().velocity = new Vector3((GetComponent<Rigidbody>().velocity.x > 0?1:-1) * vel, 0, GetComponent<Rigidbody>().velocity.z);
				}else{
					GetComponent<Rigidbody>().velocity = new Vector3((GetComponent<Rigidbody>().velocity.x > 0?1:-1) * vel, 45, GetComponent<Rigidbody>().velocity.z);
				}
				break;
			case "parede":
				// Wall contact costs one life and resets horizontal speed to vel with the sign the
				// velocity has when the contact is reported.
				life --;
				GetComponent<Rigidbody>().velocity = new Vector3((GetComponent<Rigidbody>().velocity.x > 0?1:-1) * vel, GetComponent<Rigidbody>().velocity.y, GetComponent<Rigidbody>().velocity.z);
			break;	
				
		}
	}
	
	void OnTriggerStay(Collider c){
		if(c.tag == "buracoP"){
			// With numBuracoSaida "0" there is no exit hole: the ball gets layer 8 and full size
			// and is not pulled in.
			if(Est.numBuracoSaida == "0"){
				gameObject.layer = 8;
				transform.localScale = new Vector3(1,1,0.08f) * 0.8f;
				return;
			}
			Vector3 dif = transform.position - c.transform.position;
			dif.z = 0;
			// Size follows distance to the hole's center: 2 units gives 0.6 of full size, and 3.33
			// or more gives full size.
			transform.localScale = new Vector3(1,1,0.08f) * 0.8f * Mathf.Min(dif.magnitude*0.3f,1);
			if(c.name == "buraco1"){
				GetComponent<Rigidbody>().velocity *= 0.8f;
				// Only "buraco1" pulls: velocity is damped 20% and pushed 10 toward the center
				// each stay callback.
				GetComponent<Rigidbody>().velocity += dif.normalized * -10;
				// Within 0.1 of the center the ball stops, hides, jumps to the object named
				// "buraco" + numBuracoSaida, shows its alertaBur child, and leaves 0.7 s later.
				if(dif.magnitude < 0.1f){
					gameObject.layer = 1;
					GetComponent<Rigidbody>().velocity = Vector3.zero;
					print("buraco"+Est.numBuracoSaida);
					buraco = GameObject.Find("buraco"+Est.numBuracoSaida).transform;
					
					Vector3 bPos = buraco.position;
					buraco.Find("alertaBur").localScale = Vector3.one;
					transform.localScale = Vector3.zero;
					transform.position = new Vector3(bPos.x, bPos.y, transform.position.z);
					
					setTimeout(ReposicionaBola, 0.7f);
				}
				
			}
		}
		if(c.tag == "tela"){
			// Turned black while inside a "tela" trigger; OnTriggerExit sets plain white.
			GetComponent<tk2dSprite>().color = new Color(0,0,0,1);
		}
	}
	
	void OnTriggerExit(Collider c){
		if(c.tag == "tela"){
			GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		}
	}
	
	/// <summary>
	/// Restores layer 8, drops the ball out down and left, hides the alert, then restores its size
	/// after another 0.7 s.
	/// </summary>
	void ReposicionaBola(){
		gameObject.layer = 8;
		GetComponent<Rigidbody>().velocity = Vector3.down * 10 + Vector3.left * 4;
		buraco.Find("alertaBur").localScale = Vector3.zero;
		setTimeout(ReposicionaBola2, 0.7f);
	}
	
	void ReposicionaBola2(){
		transform.localScale = new Vector3(1,1,0.08f) * 0.8f;
	}
	
	
	/// <summary>
	/// The coroutine belongs to this component, so destroying the object drops pending calls;
	/// WaitForSeconds counts scaled time.
	/// </summary>
	public void setTimeout(metodo a, float tempo){
		StartCoroutine(SETTIMEOUT(a,tempo));
	}
	
	public IEnumerator SETTIMEOUT(metodo a, float tempo){
		yield return new WaitForSeconds(tempo);
		a();
	}
	
}
