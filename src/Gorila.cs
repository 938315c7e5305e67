/*
 * Spawner that throws Bola prefabs on a timer whose rate and ball cap depend on Est.level.
 */
using UnityEngine;
using System.Collections;

public class Gorila : MonoBehaviour {
	
	GameObject bolaP;
	float maxBalls;
	public float tRate;
	float timeToThrow = 0.5f;
	int lastT = 1;
	
	void Start () {
		tRate = 5;
		// Pattern 2 allows 50, others 10, multiplied by 1 + floor(level / 3): level 4 gives 10 × 2
		// = 20.
		maxBalls = Est.level % 3 == 2 ? 50 : 10;
		maxBalls *= 1+ Mathf.Floor(Est.level/3);
		bolaP = (GameObject) Resources.Load("Prefabs/Bola");
		print("maxBalls "+Est.level+" "+maxBalls);
	}
	
	void Update () {
		if(Est.paused || Est.freeze)return;
		timeToThrow -= Time.deltaTime;
		if(timeToThrow < 0){
			// A throw waits while Est.numBalls exceeds the cap, checking again every 0.5 s.
			if(Est.numBalls > maxBalls){
				timeToThrow = 0.5f;
				return;
			}
			// The interval halves every three levels: 5 s for levels 0–2, and 2.5 s for level 4.
			timeToThrow = tRate * (Mathf.Pow(0.5f, Mathf.Floor(Est.level/3)));
			GetComponent<tk2dSpriteAnimator>().Play("joga");
			setTimeout(jogaBola, 0.1f);
			setTimeout(toIdle, 0.5f);
		}
	}
	
	void jogaBola(){
		lastT = 1;
		GameObject b = (GameObject) Instantiate(bolaP, transform.position + Vector3.up*4 + Vector3.back*4, Quaternion.identity);
		b.transform.parent = Est.elements;
	}
	
	void toIdle(){
		GetComponent<tk2dSpriteAnimator>().Play("idle");
	}
	
	public void setTimeout(metodo a, float tempo){
		StartCoroutine(SETTIMEOUT(a,tempo));
	}
	
	public IEnumerator SETTIMEOUT(metodo a, float tempo){
		yield return new WaitForSeconds(tempo);
		a();
	}
	
}
