/*
 * Click handler shared by many buttons, choosing its action from the GameObject's name. Overlay
 * screens are shown by moving them to a z in front of the scene and hidden by moving them to 9999
 * on every axis. Start must run first because it adds the AudioSource that onClick plays on every
 * click. Some branches change Est state and save it, load scenes, spawn the comic prefab, or hand
 * off to Player, HQ, Inicial, or external apps and pages.
 */
using UnityEngine;

using System.IO;
using System;

public class Botao : MonoBehaviour {
	AudioSource audio;

	public void Start () {
		audio = gameObject.AddComponent<AudioSource>();
		audio.clip = Resources.Load("Sons/botao") as AudioClip;
	}
	
	public void onClick(){
		audio.Play();
		GameObject g;
		GameObject h;
		// Buttons not listed here only play the click sound.
		switch(name){
			case "bigPauseBt":
			case "pauseBt": 
				if(Est.paused)Est.Unpause();
				else Est.Pause();
			break;
			case "descontoBt":
				// Screens use different z values (-8.5, -7, -6) to order their stacking in front
				// of the game.
				GameObject.Find("descontoScreen").transform.position = new Vector3(0,0,-8.5f);
				Est.d_clickdesconto ++;
				GameObject.Find("interfac").GetComponent<Inicial>().ClickouDesconto();
				// Click counters are saved straight away through Est.salvarDadosJson.
				Est.salvarDadosJson(false);
			break;
			case "okDesconto":GameObject.Find("descontoScreen").transform.position = Vector3.one*9999;break;
			case "homeBt":GameObject.Find("exitScreen").transform.position = new Vector3(0,0,-8.5f);break;	
			// Time scale goes back to 1 before the scene loads.
			case "homeOkBt":Time.timeScale = 1;Application.LoadLevel("inicial");break;	
			case "btSom":
				if(Est.som){
					Est.som = false;
					GetComponent<tk2dSprite>().SetSprite("btSoundoff");
				}else{
					Est.som = true;
					GetComponent<tk2dSprite>().SetSprite("btSound");
				}
				// The listener pause always mirrors Est.som after the toggle.
				AudioListener.pause = !Est.som;
			break;
			
			case "btDuv":
				GameObject.Find("duvScreen").transform.position = new Vector3(0f,0f,-6f);
				GetComponent<tk2dSprite>().SetSprite("btDuv2");
				if(GameObject.Find("logo"))
					GameObject.Find("logo").GetComponent<tk2dSprite>().SetSprite("totorial");
            break;
			case "btExit":
				GameObject.Find("exitScreen").transform.position = new Vector3(0,0,-7);
				GetComponent<tk2dSprite>().SetSprite("btExit2");
			break;
			case "okBt":Application.Quit();break;
			case "noBt":
				GameObject.Find("exitScreen").transform.position = Vector3.one*9999;
				g = GameObject.Find("btExit"); 
				if(g)g.GetComponent<tk2dSprite>().SetSprite("btExit");
			break;
			case "noFaceBt":
				GameObject.Find("faceScreen").transform.position = Vector3.one*9999;
			break;
			case "okDuvBt":
				GameObject.Find("duvScreen").transform.position = Vector3.one*9999;
				GameObject.Find("btDuv").GetComponent<tk2dSprite>().SetSprite("btDuv");
				if(GameObject.Find("logo"))
					GameObject.Find("logo").GetComponent<tk2dSprite>().SetSprite("logo");

            break;
			case "okHQBt":GameObject.Find("hqGO").GetComponent<HQ>().toGame();break;
			case "playBt":
				// Starting play resets Est, stops the menu music on "interfac", and shows the
				// level 1 comic; HQ loads the level afterwards.
				Est.RestartGame();
				GameObject.Find("interfac").GetComponent<AudioSource>().Stop();
				g = (GameObject)Resources.Load("Prefabs/hq");
				h = (GameObject) Instantiate(g, new Vector3(0,0,-9), Quaternion.identity);
				h.GetComponent<HQ>().setHq(1);
			break;
			case "optBt":
				GameObject circ = GameObject.Find("circ");
				// The options circle counts as open when its x scale is above 0.9.
				if( circ.transform.localScale.x > 0.9f){
					circ.animation.Play("cirClose");
				}else{
					circ.animation.Play("cirOpen");
				}
			break;
			case "restartGameBt":
			case "nextFaseBt":
				// A faded button (alpha below 0.5) advances: level 0 becomes 1 and setHq(2) shows
				// comic 2, which puts level 1 back in place. An opaque button ends the game.
				if(GetComponent<tk2dSprite>().color.a < 0.5f){
					Est.level ++;
					g = (GameObject)Resources.Load("Prefabs/hq");
					h = (GameObject) Instantiate(g, new Vector3(0,0,-9), Quaternion.identity);
					h.GetComponent<HQ>().setHq(Est.level+1);
				}else{
					GameObject.Find("heroi").GetComponent<Player>().FimGame();
				}
				break;
			case "ultimaFaseOkBt":
				GameObject.Find("heroi").GetComponent<Player>().FimGame2();
				break;
			case "ultimaOkBt":
				GameObject.Find("heroi").GetComponent<Player>().FimGame();
				break;
				
				
			case "rankBt":
				Est.d_clickranking ++;
				Est.salvarDadosJson(false);
				// Writes an instruction JSON with the current minute to instrucao.txt under
				// Est.pathPadrao before asking ECPNManager to open another app.
				Est.instrucaoJSON["idJogo"].AsInt = 1;
				Est.instrucaoJSON["idAcao"].AsInt = 0;
				Est.instrucaoJSON["minuto"].AsInt =  DateTime.Now.Minute;
				File.WriteAllText(Est.pathPadrao+"/instrucao.txt", Est.instrucaoJSON.ToString());
				
				ECPNManager.ChamaApp("com.example.gameportal", "market://details?id=com.example.gameportal");
			break;
			
			case "okFaceBt":
				GameObject.Find("faceScreen").transform.position = Vector3.one*9999;
				Est.CallFBInit();
				break;
			case "faceBt":
				Est.CallFBInit();
				break;
				
			case "playerBt":Application.OpenURL("http://www.studio.example");break;
			case "portaBt":Application.OpenURL("http://www.channel.example");break;
			case "btLoja":Application.OpenURL("http://loja.channel.example/");break;
		}
	}
}
