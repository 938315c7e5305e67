/*
 * Drives the start screen. On load it hides the auxiliary screens far off-camera, sets the sound
 * button sprite, counts an opening, fits the bottom bar to tall displays and starts the intro
 * animation. ClickouDesconto fills the discount screen and, when points have risen, starts a
 * coroutine that posts a key to a tier-specific path and stores the returned code through Est.
 * Update handles the back key. setTimeout delays a call through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Inicial : MonoBehaviour {

	public GameObject
		duvScreen,
		exitScreen,
		faceScreen,
		descontoScreen;

	void Start () {
		duvScreen = GameObject.Find("duvScreen");
		exitScreen = GameObject.Find("exitScreen");
		faceScreen = GameObject.Find("faceScreen");
		descontoScreen = GameObject.Find("descontoScreen");

		// Screens are hidden by parking them at (9999,9999,9999) and shown by moving them to
		// (0,0,-7), so none is ever deactivated.
		duvScreen.transform.position = Vector3.one*9999;
		exitScreen.transform.position = Vector3.one*9999;
		faceScreen.transform.position = Vector3.one*9999;
		descontoScreen.transform.position = Vector3.one*9999;


		GameObject btSom = GameObject.Find("btSom");
		btSom.GetComponent<tk2dSprite>().SetSprite(Est.som ? "btSound" : "btSoundoff");

		Est.d_abriu += 1;

		// Height-to-width ratio: a 1080x1920 display gives about 1.78, so the bar moves to y =
		// 64*1.78/-2+5, about -51.9.
		float hh = (float)Screen.height/(float)Screen.width;
		if(hh>1.5f){
			GameObject barra = GameObject.Find("barraInf");
			barra.transform.position = new Vector3(0,64*hh/-2+5,-1);
			
		}

		// Starting at 0.6 seconds skips the first part of the clip.
		animation["telaInicial"].time = 0.6f; 
		animation.Play("telaInicial");

		AdMobAndroid.hideBanner(true);

		// With an ID stored, the button is hidden. Otherwise the prompt appears after 3 seconds on
		// the first start, and later on about one start in three, since Random.Range(0,3) returns
		// 0, 1 or 2.
		if(Est.d_idFacebook.Length>1){
			GameObject f = GameObject.Find("faceBt");
			f.SetActive(false);
		}else{
			if(PlayerPrefs.GetInt("mostrouFace")!=1 || Random.Range(0,3)==1){
				setTimeout(showFace,3f);
			}
		}
	}

	private void showFace(){
		faceScreen.transform.position = new Vector3(0,0,-7);
		PlayerPrefs.SetInt("mostrouFace",1);
	}

	public void ClickouDesconto(){

		// A new code is requested only when points exceed the value recorded at the last request.
		// Otherwise the screen just shows the stored code.
		if(Est.d_tipodesconto<Est.d_pontos){
			preencheTelaDesconto(false);
			StartCoroutine(obtemCodigoDescontos());
		}else{
			preencheTelaDesconto(true);
		}
	}

	public IEnumerator obtemCodigoDescontos(){
		
		// This is recorded before the request, so further clicks with the same points start no
		// second request.
		Est.d_tipodesconto = Est.d_pontos;

		string pathDesc="";
		// Tiers are tested from the highest down, so only the best tier reached supplies the path.
		// Below pontos5 nothing is sent.
		if(Est.d_pontos >= Est.pontos15){
			pathDesc = Est.pathDesconto15;
		}else if(Est.d_pontos >= Est.pontos10){
			pathDesc = Est.pathDesconto10;
		}else if(Est.d_pontos >= Est.pontos5){
			pathDesc = Est.pathDesconto5;
		}else{
			preencheTelaDesconto(true);
			yield break;
		}

		WWWForm ff = new WWWForm();
		ff.AddField("key",Est.keyDesconto);


		WWW w = new WWW(pathDesc,ff);
		yield return w;
		// On failure it waits a second, shows a message and restarts itself, retrying with no
		// limit.
		if(w.error!=null){
			yield return new WaitForSeconds(1f);
			GameObject.Find("codigo").GetComponent<tk2dTextMesh>().text="sem internet";
			StartCoroutine(obtemCodigoDescontos());
		}else{
			Debug.Log("codigo obtido = "+w.text);
			Est.d_codigodesconto = w.text;
			Est.salvarDadosJson(false);

			preencheTelaDesconto(true);
		}
	}
	private void preencheTelaDesconto(bool loadded){
		GameObject.Find("pontos").GetComponent<tk2dTextMesh>().text = Est.d_pontos.ToString();
		GameObject.Find("descont1").GetComponent<tk2dTextMesh>().text = Est.pontos5+" = 5%";
		GameObject.Find("descont2").GetComponent<tk2dTextMesh>().text = Est.pontos10+" = 10%";
		GameObject.Find("descont3").GetComponent<tk2dTextMesh>().text = Est.pontos15+" = 15%";
		// When loadded is false, a loading message is shown. When true, the stored code is shown,
		// or a retry message if the code is empty.
		if(loadded){
			if(Est.d_codigodesconto != string.Empty){
				GameObject.Find("TextInput").GetComponent<tk2dUITextInput>().Text = Est.d_codigodesconto;
			}else{
				GameObject.Find("TextInput").GetComponent<tk2dUITextInput>().Text = "tente denovo";
			}
		}else{
			GameObject.Find("TextInput").GetComponent<tk2dUITextInput>().Text = "carregando";
		}

		// Only the highest tier reached is highlighted.
		if(Est.d_pontos >= Est.pontos15){
			GameObject.Find("ok2").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
			GameObject.Find("descont3").GetComponent<tk2dTextMesh>().color = Color.green;
		}else if(Est.d_pontos >= Est.pontos10){
			GameObject.Find("ok1").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
			GameObject.Find("descont2").GetComponent<tk2dTextMesh>().color = Color.green;
		}else if(Est.d_pontos >= Est.pontos5){
			GameObject.Find("ok0").GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
			GameObject.Find("descont1").GetComponent<tk2dTextMesh>().color = Color.green;
		}else{
			
		}
	}

	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.A)){
			GameObject a = GameObject.Find("circ");
			GameObject.Find("descontoScreen").transform.position = Vector3.one*9999;
			// The circle's scale tells whether it is already open. If it is, the exit screen is
			// shown; otherwise its opening animation plays.
			if(a.transform.localScale.x>.9f){
				GameObject.Find("exitScreen").transform.position = new Vector3(0,0,-7);

				GameObject.Find("btExit").GetComponent<tk2dSprite>().SetSprite("btExit2");
			}else{
				a.animation.Play("cirOpen");
			}
			
		}
	}

	public void setTimeout(metodo a,float tempo){
		StartCoroutine(SETTIMEOUT(a,tempo));
	}
	
	public IEnumerator SETTIMEOUT(metodo a,float tempo){
		yield return new WaitForSeconds(tempo);
		a();
	}

}
