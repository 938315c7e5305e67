/*
 * Comic scene shown before a level. setHq picks the panels, records the level to start, and plays
 * animation and sounds on a timer. toGame commits Est.level and loads that level's scene a second
 * later. passou blocks repeated starts.
 */
using UnityEngine;
using System.Collections;

public class HQ : MonoBehaviour {
	int num;
	int novoLevel = 0;
	
	AudioSource audio;
	
	AudioClip woosh;
	AudioClip gorila;
	AudioClip fala;
	
	bool passou = false;
	
	public void setHq(int n){
		passou = false;
		Time.timeScale = 1f;
		novoLevel = n-1;
		// n = 5 gives novoLevel 4 and num (4 % 3) + 1 = 2, so panels hq21–hq23 and scene "game2".
		num = (n-1)%3+1;
		name = "hqGO";
		transform.Find("q1").GetComponent<tk2dSprite>().SetSprite("hq"+num+"1");
		transform.Find("q2").GetComponent<tk2dSprite>().SetSprite("hq"+num+"2");
		transform.Find("q3").GetComponent<tk2dSprite>().SetSprite("hq"+num+"3");
		transform.Find("fase").GetComponent<tk2dSprite>().SetSprite("fase"+num);
		// Below novoLevel 3 the comp text stays as the prefab set it.
		if(novoLevel > 5){
			transform.Find("comp").GetComponent<tk2dTextMesh>().text = "trepada";
		}else if(novoLevel > 2){
			transform.Find("comp").GetComponent<tk2dTextMesh>().text = "bolada";
		}
		// Playing then stopping leaves the animation at its start until playAnim runs 0.3 s later.
		animation.Play("hq");
		animation.Stop();
		
		audio = GetComponent<AudioSource>();
		audio.volume = 0.7f;
		woosh = Resources.Load("Sons/woosh1") as AudioClip;
		gorila = Resources.Load("Sons/gorilao") as AudioClip;
		
		setTimeout(playAnim,0.3f);
	}
	
	void playAnim(){
		animation.Play("hq");
		// Times are counted from when the animation starts.
		setTimeout(playWoosh,0.5f);
		setTimeout(playWoosh,1.75f);
		setTimeout(playWoosh,3.35f);
		
		setTimeout(playGorilao,3.1f);
	}
	
	void playFala(){
		audio.PlayOneShot(fala);
	}
	
	void playWoosh(){
		audio.PlayOneShot(woosh);
	}
	
	void playGorilao(){
		audio.PlayOneShot(gorila);
	}
	
	public void toGame(){
		// Repeat clicks are ignored once the level load is under way.
		if(passou) return;
		
		// ADS
		if(AdMobAndroid.isInterstitalReady()){
			AdMobAndroid.displayInterstital ();
		}
		
		
		passou = true;
		// The level is committed only here, not when the comic is shown.
		Est.level = novoLevel ;
		Destroy(transform.Find("q1").gameObject);
		Destroy(transform.Find("q2").gameObject);
		Destroy(transform.Find("q3").gameObject);
		GameObject.Find("loading").GetComponent<tk2dTextMesh>().text = "carregando...";
		Time.timeScale = 1f;
		setTimeout(passaPraFase, 1);
	}
	/// <summary>
	/// Loads the scene after 0.4 s without the ad or level change.
	/// </summary>
	public void realGame(){
		passou = true;
		setTimeout(realGame2, 0.4f);
	}
	void realGame2(){
		Application.LoadLevel("game"+num);
	}
	
	void passaPraFase(){
		realGame2();
	}
	
	public void setTimeout(metodo a, float tempo){
		StartCoroutine(SETTIMEOUT(a,tempo));
	}
	
	public IEnumerator SETTIMEOUT(metodo a, float tempo){
		yield return new WaitForSeconds(tempo);
		a();
	}
}
