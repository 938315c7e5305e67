/*
 * Boot component that survives scene loads. At start it loads local data through Est, starts
 * Facebook init if a Facebook id is stored, loads the "inicial" scene, refreshes discounts when
 * the last download is over three hours old, requests a push device token and shows a banner ad.
 * Its coroutines handle server traffic: friend sync, profile upload with replacement from the
 * reply, and discount download. Each of them retries after two seconds on any error, with no
 * limit. Est reaches enviaDados and sincronizaFacebook by finding this object by name.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;
public class preInicial : MonoBehaviour {
	private ECPNManager ecpnManager;
	bool pegouChave=false;
	// Use this for initialization
	void Start () {
		// Est looks this object up by name after "inicial" loads, and the coroutines run on it, so
		// it must not be destroyed.
		DontDestroyOnLoad(gameObject);
		Est.ConfiguraJSONs();
		// Facebook init starts only when the stored Facebook id has more than one character.
		if(Est.d_idFacebook.Length>1){
			Est.CallFBInit();
		}
		Application.LoadLevel("inicial");
		
		Debug.Log("DATEDESCONTO="+PlayerPrefs.GetString("dateDesconto"));
		
		long t=0;
		// A missing or unparsable timestamp becomes 0, and the current time is stored.
		if(!long.TryParse(PlayerPrefs.GetString("dateDesconto"),out t)){t=0;PlayerPrefs.SetString("dateDesconto",System.DateTime.Now.Ticks.ToString());}
		System.TimeSpan diff=new System.TimeSpan(System.DateTime.Now.Ticks-t);
		print("TimeSpan "+diff.TotalHours);
		// For example, ticks stored four hours ago give TotalHours ≈ 4 > 3, which starts a
		// download; t of 0 always does.
		if(diff.TotalHours>3 || t==0){
			StartCoroutine(obtemDescontos());
		}
		// Applies the local discount data at once, without waiting for the download.
		Est.atualizaDescontos();
		
		ecpnManager=FindObjectOfType(typeof(ECPNManager)) as ECPNManager;
		if(!pegouChave){
			ecpnManager.RequestDeviceToken();
		}
		
		
		AdMobAndroid.init ("ca-app-pub-0000000000000000/0000000000");
		AdMobAndroid.createBanner (AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
	}
	public void sincronizaFacebook(){
		StartCoroutine(sincronizaFacebookServidor());
	}
	public IEnumerator sincronizaFacebookServidor(){
		// Posts the Facebook id, user id and token; on success the reply replaces amigosJSON and
		// amigos.txt.
		WWWForm ff = new WWWForm();
        ff.AddField("id",Est.d_idFacebook); 
        ff.AddField("idUser",Est.d_id); 
		ff.AddField("token",Est.d_token); 
		WWW w= new WWW(Est.pathObtelix+"/amigos.php",ff);
		yield return w;
		if(w.error!=null){
			yield return new WaitForSeconds(2f);
			// Each retry starts a fresh coroutine after the wait.
			StartCoroutine(sincronizaFacebookServidor());
		}else{
			Debug.Log("Retorno servidor amigos="+w.text);
			Est.amigosJSON=JSON.Parse(w.text);
			Est.salvarAmigos();
		}
	}
	
	
	// Backslash and quote in a name or e-mail are escaped so the JSON sent to the server stays whole.
	static string escapa(string s){
		// Null becomes empty. For example, a"b becomes a\"b.
		return (s ?? string.Empty).Replace("\\","\\\\").Replace("\"","\\\"");
	}
	public void enviaDados(){
		StartCoroutine(enviaDadosServidor());
	}
	/// <summary>
	/// Builds the JSON by hand. Only nome and email go through escapa; numbers come straight from
	/// the int fields.
	/// </summary>
	public IEnumerator enviaDadosServidor(){
		
		WWWForm ff = new WWWForm();
		
		
		Debug.Log("IPMAN 4");
		Est.d_mortesgeral=string.Empty;
		string comp=string.Empty;
		for(int m=0;m<15;m++){
			Est.d_mortesgeral=Est.d_mortesgeral+comp+Est.mortesgeral[m];
			comp=",";
		}
		
		Debug.Log("IPMAN 5");
		string json="{";
		json+="\"id\":"+Est.d_id+",";
		json+="\"nome\":\""+escapa(Est.d_nome)+"\",";
		json+="\"email\":\""+escapa(Est.d_email)+"\",";
		json+="\"idFacebook\":\""+Est.d_idFacebook+"\",";
		json+="\"pontos\":"+Est.d_pontos+",";
		json+="\"codigodesconto\":\""+Est.d_codigodesconto+"\",";
		json+="\"tipodesconto\":"+Est.d_tipodesconto+",";
		json+="\"mortefase1\":"+Est.d_mortefase1+",";
		json+="\"mortefase2\":"+Est.d_mortefase2+",";
		json+="\"mortefase3\":"+Est.d_mortefase3+",";
		json+="\"mortesgeral\":\""+Est.d_mortesgeral+"\",";
		json+="\"clickdesconto\":"+Est.d_clickdesconto+",";
		json+="\"clickranking\":"+Est.d_clickranking+",";
		json+="\"abriu\":"+Est.d_abriu+"";
		json+="}";
		
		Debug.Log("IPMAN 6");
        ff.AddField("game","bolaazul"); 
        ff.AddField("data",json);
		Debug.Log("IPMAN VAI ATUALIZAR2");
		WWW w= new WWW(Est.pathObtelix+"/server.php",ff);
		yield return w;
		if(w.error!=null){
			Debug.Log("IPMAN 7");
			yield return new WaitForSeconds(2f);
			StartCoroutine(enviaDadosServidor());
		}else{
			Debug.Log("Retorno servidor="+w.text);
			JSONNode usuarioRecebidoJSON=JSON.Parse(w.text);
			
			// The server reply replaces every d_ field, including d_id.
			Est.d_id=usuarioRecebidoJSON["id"].AsInt;
			Est.d_idFacebook=usuarioRecebidoJSON["idFacebook"].Value;
			Est.d_nome=usuarioRecebidoJSON["nome"].Value;
			Est.d_email=usuarioRecebidoJSON["email"].Value;
			Est.d_dataFacebook=usuarioRecebidoJSON["dataSyncFacebook"].Value;
			Est.d_token=usuarioRecebidoJSON["token"].Value;
			Est.d_deviceid=usuarioRecebidoJSON["deviceid"].Value;
			
			Est.d_pontos=usuarioRecebidoJSON["pontos"].AsInt;
			Est.d_codigodesconto=usuarioRecebidoJSON["codigodesconto"].Value;
			Est.d_tipodesconto=usuarioRecebidoJSON["tipodesconto"].AsInt;
			Est.d_mortefase1=usuarioRecebidoJSON["mortefase1"].AsInt;
			Est.d_mortefase2=usuarioRecebidoJSON["mortefase2"].AsInt;
			Est.d_mortefase3=usuarioRecebidoJSON["mortefase3"].AsInt;
			Est.d_mortesgeral=usuarioRecebidoJSON["mortesgeral"].Value;
			Est.d_clickdesconto=usuarioRecebidoJSON["clickdesconto"].AsInt;
			Est.d_clickranking=usuarioRecebidoJSON["clickranking"].AsInt;
			Est.d_abriu=usuarioRecebidoJSON["abriu"].AsInt;
			
			
			
			// Same 15-entry parse as Est.lerDadosJson; a shorter or non-numeric mortesgeral
			// throws.
			string[] mortesgeralP=Est.d_mortesgeral.Split(',');
			Est.mortesgeral=new int[15];
			
			for(int m=0;m<15;m++){
				Debug.Log(m+" "+mortesgeralP[m]+" "+Est.d_mortesgeral);
				Est.mortesgeral[m]=int.Parse(mortesgeralP[m]);
			}
			
			
			// The default atualiza of false writes usuario.txt without calling enviaDados, which
			// would start another upload.
			Est.salvarDadosJson();
		}
	}
	public IEnumerator obtemDescontos(){
		// On success the reply is applied in memory and the timestamp is refreshed; descontos.txt
		// on disk is not rewritten.
		WWW w= new WWW(Est.pathObtelix+"/descontos.txt");
		yield return w;
		if(w.error!=null){
			yield return new WaitForSeconds(2f);
			StartCoroutine(obtemDescontos());
		}else{
			Debug.Log("BAIXANDO json="+w.text);
			Est.descontosJSON=JSON.Parse(w.text);
			PlayerPrefs.SetString("dateDesconto",System.DateTime.Now.Ticks.ToString());
			Est.atualizaDescontos();
		}
	}
	void onUpdate () {
	}
}
