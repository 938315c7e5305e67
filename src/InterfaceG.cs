/*
 * Draws the in-game HUD. Start caches its sprites and texts and raises the top bar on tall
 * screens. setInterface and setGold both store state and redraw the lives, so they can be called
 * in either order.
 */
using UnityEngine;

public class InterfaceG : MonoBehaviour {

	private tk2dSprite[] vidas = new tk2dSprite[3];
	private tk2dSprite star;
	private tk2dSprite fTimer;
	private tk2dSprite pauseBt;
	private tk2dTextMesh timeText;
	private tk2dTextMesh scoreText;

	private int numV;
	private bool gold;

	void Start () {
		vidas[0] = GameObject.Find("vida0").GetComponent<tk2dSprite>();
		vidas[1] = GameObject.Find("vida1").GetComponent<tk2dSprite>();
		vidas[2] = GameObject.Find("vida2").GetComponent<tk2dSprite>();

		star = GameObject.Find("star").GetComponent<tk2dSprite>();
		fTimer = GameObject.Find("fTimer").GetComponent<tk2dSprite>();
		pauseBt = GameObject.Find("pauseBt").GetComponent<tk2dSprite>();

		timeText = GameObject.Find("timeText").GetComponent<tk2dTextMesh>();
		scoreText = GameObject.Find("scoreText").GetComponent<tk2dTextMesh>();

		float hh = (float)Screen.height/(float)Screen.width;
		// At a ratio of 1.78 the bar goes to y = 64*1.78/2-4, about 52.9.
		if(hh>1.5f){
			GameObject barra = GameObject.Find("barraSup");
			barra.transform.position = new Vector3(0,64*hh/2-4,0);
		}
	}
	
	public void setInterface(int nv,float tim, int s){

		numV = nv;
		updateVidas();


		// For 125.7 seconds, m = 2 and s2 = 5, shown as 02:05.
		int m = (int)Mathf.Floor(tim/60);
		int s2 = (int)Mathf.Floor(tim-m*60);

		string sm = (m<10 ? "0":string.Empty)+m;
		string ss = (s2<10 ? "0":string.Empty)+s2;

		timeText.text = sm+":"+ss;
		scoreText.text = s.ToString();
	}

	public void setGold(bool g){
		gold = g;
		updateVidas();

		star.SetSprite("star"+(gold ? "D":string.Empty));
		fTimer.SetSprite("fTimer"+(gold ? "D":string.Empty));
		pauseBt.SetSprite("pause"+(gold ? "D":string.Empty));
	}

	//===========================
	//====update vida
	private void updateVidas(){
		// With numV = 2, slots 0 and 1 are full and slot 2 is empty. Gold adds a D to every sprite
		// name.
		for(int v=0;v<3;v++){
			if(v<numV){
				vidas[v].SetSprite("vCheia"+(gold ? "D":string.Empty));
			}else{
				vidas[v].SetSprite("vVazia"+(gold ? "D":string.Empty));
			}
		}
	}
}
