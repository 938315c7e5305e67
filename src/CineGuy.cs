/*
 * Spectator that periodically plays a throw animation, spawns the "pipoca" prefab, then returns to
 * idle. The animation names come from nome, and the timer halts while Est is paused or frozen.
 */
using UnityEngine;
using System.Collections;

public class CineGuy : MonoBehaviour {
	GameObject pipoca;
	public string nome;
	float timeToThrow = 2;
	
	void Start () {
		// Random first delay from 0 to 2.9 s keeps spectators out of step.
		timeToThrow = UnityEngine.Random.Range(0,30)*0.1f;
		
		pipoca = (GameObject) Resources.Load("Prefabs/pipoca");
	}
	
	void Update () {
		if(Est.paused || Est.freeze)return;
		timeToThrow -= Time.deltaTime;
		if(timeToThrow < 0){
			// Later throws come every 3.5 s; the prefab appears 0.1 s into the animation, and the
			// spectator goes idle at 0.5 s.
			timeToThrow = 3.5f;
			GetComponent<tk2dSpriteAnimator>().Play(nome+"T");
			setTimeout(jogaPipoca, 0.1f);
			setTimeout(toIdle, 0.5f);
		}
	}
	
	void jogaPipoca(){
		// Spawns 3 up and 4 toward the camera, under Est.elements.
		GameObject b = (GameObject) Instantiate(pipoca, transform.position + Vector3.up*3 + Vector3.back*4, Quaternion.identity);
		b.transform.parent = Est.elements;
	}
	
	void toIdle(){
		GetComponent<tk2dSpriteAnimator>().Play(nome);
	}
	
	public void setTimeout(metodo a, float tempo){
		StartCoroutine(SETTIMEOUT(a,tempo));
	}
	
	public IEnumerator SETTIMEOUT(metodo a, float tempo){
		yield return new WaitForSeconds(tempo);
		a();
	}
}
