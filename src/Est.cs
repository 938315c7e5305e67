/*
 * Holds the game's shared static state: scene transforms, level layout tables, pause handling, and
 * a user profile kept in three places (usuarioJSON, the d_ fields and a file under pathPadrao).
 * ConfiguraJSONs must run first, because it sets pathPadrao, loads every JSON tree through
 * CarregaJSONs and then fills the d_ fields through lerDadosJson. salvarDadosJson writes the d_
 * fields back to the tree and the file, and can hand off to preInicial.enviaDados for upload.
 * Facebook login runs as a callback chain: CallFBInit, OnInitComplete, CallFBLogin, LoginCallback,
 * CallFBAPI and Callback. setEst must run before Pause or Unpause, which use audioE and pauseC.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;

public static class Est
{
	/// <summary>
	/// Parsed trees from jogos, usuario, instrucao, amigos and descontos .txt files under
	/// pathPadrao; only usuarioJSON and amigosJSON are written back by this class.
	/// </summary>
	public static JSONNode jogosJSON;
	public static JSONNode usuarioJSON;
	public static JSONNode instrucaoJSON;
	public static JSONNode amigosJSON;
	public static JSONNode descontosJSON;
	/// <summary>
	/// Filled by atualizaDescontos from descontosJSON: three discount values with their point
	/// thresholds and a key.
	/// </summary>
	public static string pathDesconto5;
	public static string pathDesconto10;
	public static string pathDesconto15;
	public static int pontos5;
	public static int pontos10;
	public static int pontos15;
	public static string keyDesconto;
	public static string pathPadrao=string.Empty;
	public static string pathObtelix="https://www.obtelix.example/lanrinex";
	public static string ApiQuery=string.Empty;
	
	
	/// <summary>
	/// The d_ fields mirror usuarioJSON and the server reply; d_id greater than zero is what the
	/// Facebook callbacks treat as an already registered user.
	/// </summary>
	public static int d_id;
	public static string d_nome;
	public static string d_email;
	public static string d_dataFacebook;
	public static string d_token;
	public static string d_deviceid;
	public static int d_pontos;
	public static string d_codigodesconto;
	public static int d_tipodesconto;
	public static int d_mortefase1;
	public static int d_mortefase2;
	public static int d_mortefase3;
	public static string d_mortesgeral;
	public static int d_clickdesconto;
	public static int d_clickranking;
	public static int d_abriu;
	/// <summary>
	/// Always handled as exactly 15 integers, joined with commas into d_mortesgeral and split back
	/// from it.
	/// </summary>
	public static int[] mortesgeral=new int[15];
	
	/// <summary>
	/// Set by OnInitComplete, so a later CallFBInit skips FB.Init and goes straight to login.
	/// </summary>
	private static bool isInit=false;
	public static string d_idFacebook=string.Empty;
	
	/// <summary>
	/// RestartGame sets level to 0, scoreTotal to 0 and numContinues to 5.
	/// </summary>
	public static int level=5;
	public static int numContinues=5;
	public static float scoreTotal=0f;
	public static int numBalls=0;
	public static bool paused=false;
	public static bool som=true;
	public static bool freeze=false;
	public static int h=4;
	public static int w=9;
	public static float sw=640;
	public static float sh=960;
	/// <summary>
	/// setEst uses asw to derive elmX, for example 1000 / 90 ≈ 11.11.
	/// </summary>
	public static float asw=1000;
	public static float ash=960;
	public static Transform tudo;
	public static Transform cenario;
	public static Transform elements;
	public static Transform interfac;
	public static Transform fundo;
	public static Transform chao;
	public static float[] heightB=new float[]{
		240,302,530
	};
	/// <summary>
	/// The three rows have 6, 7 and 10 entries; posEscadas and pecasChao use the same three lengths
	/// per row index, and each posEscadas row ends in 0.
	/// </summary>
	public static float[][] heightFloors=new float[][]{
		new float[]{10,40,38,34,32,34},
		new float[]{10,38,38,30,34,46,38},
		new float[]{10,38,65,14,36,50,34,20,34,46}
	};
	public static float[][] posEscadas=new float[][]{
		new float[]{0.79f,0.17f,0.84f,0.18f,0.84f,0f},
		new float[]{0.85f,0.16f,0.85f,0.16f,0.85f,0.16f,0f},
		new float[]{0.85f,0.16f,0.835f,0.16f,0.85f,0.16f,0.85f,0.16f,0.85f,0f}
	};
	/// <summary>
	/// Each inner row has 7 ints, and the new int[7] rows are all zeros.
	/// </summary>
	public static int[][][] pecasChao=new int[][][]{
		new int[][]{
			new int[7],
			new int[]{2,6,6,6,6,2,2},
			new int[]{0,0,4,4,8,0,0},
			new int[]{2,7,7,2,6,2,2},
			new int[]{2,2,2,2,2,2,2},
			new int[]{4,0,5,0,0,0,0}
		},
		new int[][]{
			new int[7],
			new int[7],
			new int[7],
			new int[]{0,0,0,0,5,3,0},
			new int[]{0,0,-1,-1,0,0,0},
			new int[7],
			new int[]{0,0,0,0,2,0,3}
		},
		new int[][]{
			new int[7],
			new int[7],
			new int[]{0,8,8,8,8,8,0},
			new int[]{0,9,9,8,9,9,0},
			new int[]{2,6,2,2,2,7,2},
			new int[]{2,2,2,2,2,2,2},
			new int[]{2,8,8,8,8,8,2},
			new int[]{4,4,4,4,4,4,4},
			new int[]{4,4,4,4,4,4,4},
			new int[]{4,4,4,4,4,4,4}
		}
	};
	public static GameObject spriteBase;
	public static float elmX;
	
	public static GameObject pauseScreen;
	public static AudioSource audioE;
	public static AudioClip pauseC;
	public static GameObject endScreen;
	
	public static string numBuracoSaida;
	/// <summary>
	/// Finds scene objects by exact name, so it must run after the scene that holds them is loaded.
	/// It resets timeScale to 1, so play resumes even if the previous scene was paused. Each call
	/// adds another AudioSource to tudo.
	/// </summary>
	public static void setEst(){
		tudo=GameObject.Find("tudo").transform;
		cenario=GameObject.Find("cenario").transform;
		fundo=GameObject.Find("fundo").transform;
		chao=GameObject.Find("chao").transform;
		elements=GameObject.Find("elements").transform;
		interfac=GameObject.Find("interfac").transform;
		spriteBase=Resources.Load("Prefabs/esca") as GameObject;
		Time.timeScale=1;
		elmX=asw/90;
		audioE=tudo.gameObject.AddComponent<AudioSource>();
		pauseC=Resources.Load("Sons/Pause") as AudioClip;
	}
	public static void Pause(){
		// A timeScale below 0.5 counts as already paused, so a repeated call neither replays the
		// sound nor touches the UI.
		if(Time.timeScale<0.5f) return;
		audioE.PlayOneShot(pauseC);
		paused=true;
		Time.timeScale=0;
		Player.mainMusic.Pause();
		Player.powerMusic.Pause();
		pauseScreen.SetActive(true);
		GameObject.Find("pauseBt").GetComponent<tk2dUIItem>().enabled=false;
		// With som true the listener stays live, so the pause sound is heard; with som false all
		// audio is silenced.
		AudioListener.pause=!som;
	}
	public static void Unpause(){
		audioE.PlayOneShot(pauseC);
		paused=false;
		Time.timeScale=1;
		// Resumes the power-up music while the hero's tPUp is above zero, and the main music
		// otherwise.
		if(GameObject.Find("heroi").GetComponent<Player>().tPUp>0)
			Player.powerMusic.Play();
		else 
			Player.mainMusic.Play();
		GameObject.Find("pauseBt").GetComponent<tk2dUIItem>().enabled=true;
		// Moves these screens far off view instead of deactivating them; GameObject.Find only
		// returns active objects, so they stay findable.
		GameObject.Find("duvScreen").transform.position=Vector3.one*9999;
		GameObject.Find("exitScreen").transform.position=Vector3.one*9999;
		GameObject.Find("btDuv").GetComponent<tk2dSprite>().SetSprite("btDuv");
		pauseScreen.SetActive(false);
		AudioListener.pause=!som;
	}
	public static void RestartGame(){
		level=0;
		scoreTotal=0f;
		numContinues=5;
	}
	
	public static void lerDadosJson(){
		d_id=usuarioJSON["id"].AsInt;
		d_idFacebook=usuarioJSON["idFacebook"].Value;
		d_nome=usuarioJSON["nome"].Value;
		d_email=usuarioJSON["email"].Value;
		d_dataFacebook=usuarioJSON["dataSyncFacebook"].Value;
		d_token=usuarioJSON["token"].Value;
		d_deviceid=usuarioJSON["deviceid"].Value;
		d_pontos=usuarioJSON["jogos"]["bolaazul"]["pontos"].AsInt;
		d_codigodesconto=usuarioJSON["jogos"]["bolaazul"]["codigodesconto"].Value;
		d_tipodesconto=usuarioJSON["jogos"]["bolaazul"]["tipodesconto"].AsInt;
		d_mortefase1=usuarioJSON["jogos"]["bolaazul"]["mortefase1"].AsInt;
		d_mortefase2=usuarioJSON["jogos"]["bolaazul"]["mortefase2"].AsInt;
		d_mortefase3=usuarioJSON["jogos"]["bolaazul"]["mortefase3"].AsInt;
		d_mortesgeral=usuarioJSON["jogos"]["bolaazul"]["mortesgeral"].Value;
		d_clickdesconto=usuarioJSON["jogos"]["bolaazul"]["clickdesconto"].AsInt;
		d_clickranking=usuarioJSON["jogos"]["bolaazul"]["clickranking"].AsInt;
		d_abriu=usuarioJSON["jogos"]["bolaazul"]["abriu"].AsInt;
		
		// Expects at least 15 comma-separated integers; extra entries are ignored, while fewer
		// entries or a non-number throw here.
		string[] morteP=d_mortesgeral.Split(',');
		mortesgeral=new int[15];
		for(int m=0;m<15;m++){
			Debug.Log(m+" "+morteP[m]+" "+d_mortesgeral);
			mortesgeral[m]=int.Parse(morteP[m]);
		}
		
		Debug.Log("usuarioJSON "+usuarioJSON.ToString());
	}
	public static void salvarAmigos(){
		System.IO.File.WriteAllText(pathPadrao+"/amigos.txt",amigosJSON.ToString());
	}
	/// <summary>
	/// Rebuilds d_mortesgeral first, for example {3,0,1,…} becomes "3,0,1,…". It always rewrites
	/// usuario.txt. With atualiza true it also starts an upload, which needs an active object named
	/// preInicial.
	/// </summary>
	public static void salvarDadosJson(bool atualiza=false){
		d_mortesgeral=string.Empty;
		string comp=string.Empty;
		for(int m=0;m<15;m++){
			d_mortesgeral=d_mortesgeral+comp+mortesgeral[m];
			comp=",";
		}
		
		usuarioJSON["id"].AsInt=d_id;
		usuarioJSON["idFacebook"]=d_idFacebook;
		usuarioJSON["nome"]=d_nome;
		usuarioJSON["email"]=d_email;
		usuarioJSON["dataSyncFacebook"]=d_dataFacebook;
		// Logs only whether the token is empty, never its value.
		Debug.Log("IPMAN TOKEN="+(string.IsNullOrEmpty(d_token)?"vazio":"***"));
		usuarioJSON["token"]=d_token;
		Debug.Log("IPMAN TOKEN="+(string.IsNullOrEmpty(usuarioJSON["token"].Value)?"vazio":"***"));
		Debug.Log("IPMAN DEVICE ID="+d_deviceid);
		usuarioJSON["deviceid"].Value=d_deviceid;
		Debug.Log("IPMAN DEVICE ID="+usuarioJSON["deviceid"].Value);
		usuarioJSON["jogos"]["bolaazul"]["pontos"].AsInt=d_pontos;
		usuarioJSON["jogos"]["bolaazul"]["codigodesconto"]=d_codigodesconto;
		usuarioJSON["jogos"]["bolaazul"]["tipodesconto"].AsInt=d_tipodesconto;
		usuarioJSON["jogos"]["bolaazul"]["mortefase1"].AsInt=d_mortefase1;
		usuarioJSON["jogos"]["bolaazul"]["mortefase2"].AsInt=d_mortefase2;
		usuarioJSON["jogos"]["bolaazul"]["mortefase3"].AsInt=d_mortefase3;
		usuarioJSON["jogos"]["bolaazul"]["mortesgeral"].Value=d_mortesgeral;
		usuarioJSON["jogos"]["bolaazul"]["clickdesconto"].AsInt=d_clickdesconto;
		usuarioJSON["jogos"]["bolaazul"]["clickranking"].AsInt=d_clickranking;
		usuarioJSON["jogos"]["bolaazul"]["abriu"].AsInt=d_abriu;
		
		Debug.Log("IPMAN PARA SALVAR="+usuarioJSON.ToString());
		System.IO.File.WriteAllText(pathPadrao+"/usuario.txt",usuarioJSON.ToString());
		if(atualiza){
		GameObject.Find("preInicial").GetComponent<preInicial>().enviaDados();}
	}
	
	/// <summary>
	/// Called once with the local descontos copy and again after each successful download in
	/// preInicial.obtemDescontos.
	/// </summary>
	public static void atualizaDescontos(){
		pathDesconto5=descontosJSON["5desconto"].Value;
		pathDesconto10=descontosJSON["10desconto"].Value;
		pathDesconto15=descontosJSON["15desconto"].Value;
		pontos5=descontosJSON["5pontos"].AsInt;
		pontos10=descontosJSON["10pontos"].AsInt;
		pontos15=descontosJSON["15pontos"].AsInt;
		keyDesconto=descontosJSON["key"].Value;
		Debug.Log(descontosJSON.ToString());
	}
	
	public static JSONNode CarregaJSONs(string tipo){
		// On first run the bundled Resources text asset named tipo is copied to disk, creating the
		// folder if needed. After that the disk copy is what gets parsed, and bundled changes no
		// longer apply.
		if(!System.IO.File.Exists(pathPadrao+"/"+tipo+".txt")){
			Debug.Log("IPMAN criou date desconto");
			// Each first-run copy of any file resets dateDesconto to now.
			PlayerPrefs.SetString("dateDesconto",System.DateTime.Now.Ticks.ToString());
			Debug.Log("IPMAN criou date textasset");
			TextAsset tj=Resources.Load(tipo,typeof(TextAsset)) as TextAsset;
			Debug.Log("IPMAN carregou date textasset");
			if(!System.IO.Directory.Exists(pathPadrao)){
				System.IO.Directory.CreateDirectory(pathPadrao);
			}
			System.IO.File.WriteAllText(pathPadrao+"/"+tipo+".txt",tj.text);
			Debug.Log("IPMAN gravou");
		}
		JSONNode saida=JSON.Parse(System.IO.File.ReadAllText(pathPadrao+"/"+tipo+".txt"));
		
		return saida;
	}
	
		
	public static void ConfiguraJSONs(){
		string [] separ={"com.obtelix"};
		// Takes the part of persistentDataPath before the first occurrence of the separator (or
		// the whole path if it is absent) and appends a fixed folder name.
		pathPadrao=Application.persistentDataPath.Split(separ,System.StringSplitOptions.None)[0]+"/LanriNex";
		Debug.Log("Criando Jsons em: "+Application.absoluteURL);
		Debug.Log("Criando Jsons em: "+Application.dataPath);
		Debug.Log("Criando Jsons em: "+Application.persistentDataPath);
		Debug.Log("Criando Jsons em: "+pathPadrao);
		jogosJSON=CarregaJSONs("jogos");
		
Debug.Log("IPMAN Criou Jogos");
		
		usuarioJSON=CarregaJSONs("usuario");
Debug.Log("IPMAN Criou Usuarios");
		
		instrucaoJSON=CarregaJSONs("instrucao");
Debug.Log("IPMAN Criou instrucao");
		amigosJSON=CarregaJSONs("amigos");
Debug.Log("IPMAN Criou Amigos");
		descontosJSON=CarregaJSONs("descontos");
Debug.Log("IPMAN Criou Descontos");
		
		Debug.Log("IPMAN ="+usuarioJSON.ToString());
		// A profile without the bolaazul subtree gets the bundled default, saved at once so that
		// lerDadosJson finds every key.
		if(usuarioJSON["jogos"]["bolaazul"]==null){
			
			Debug.Log("NAO TEM");
			
			TextAsset tju=Resources.Load("bolaazul",typeof(TextAsset)) as TextAsset;
			usuarioJSON["jogos"]["bolaazul"]=JSON.Parse(tju.text);
			
			System.IO.File.WriteAllText(pathPadrao+"/usuario.txt",usuarioJSON.ToString());
		}
		Debug.Log("Criados com sucesso");
		lerDadosJson();
	}
	public static void CallFBInit()
    {
		if(isInit){
			CallFBLogin();
		}
		else
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private static void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit=true;
		// A registered user is sent to login again only when the stored Facebook id differs from
		// the SDK's current one; an unregistered user always logs in.
		if(d_id>0){
			
			if(d_idFacebook!=FB.UserId){
				CallFBLogin();
			}
			
			
		}
		else
			CallFBLogin();
    }

    private static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
	private static void CallFBLogin()
    {
        FB.Login("email", LoginCallback);
    }

    private static void LoginCallback(FBResult result)
    {
		Debug.Log("result="+result.Text);
        if (result.Error != null)
		{
			// On a login error, atualizaDadosUser clears d_id and the Facebook id and uploads the
			// profile.
			atualizaDadosUser(string.Empty);
			return;
		}
        // A login that ends without error but also without a session makes no request.
        if (FB.IsLoggedIn)
        {
			ApiQuery = "me/";
            CallFBAPI();
        }
    }

    private static void CallFBLogout()
    {
        FB.Logout();
    }

	private static void CallFBAPI(){
		FB.API(ApiQuery, Facebook.HttpMethod.GET, Callback);
	}
	
	
	static void Callback(FBResult result)
    {
		Debug.Log("IPMAN="+result.Text);
		// The reply is parsed before the error check.
		JSONNode fbJS=JSON.Parse(result.Text);
		Debug.Log("IPMAN JSS="+fbJS.ToString());
        if (result.Error != null)
        {
            return;
        }
		// A registered user whose Facebook id changed is reset and uploaded under the new id. A
		// new user gets name, e-mail and token from the reply, is saved and uploaded, and the
		// faceBt button is hidden.
		if(d_id>0){
			if(d_idFacebook!=FB.UserId){
				atualizaDadosUser(FB.UserId);
			}
		}
		else{
			d_idFacebook=FB.UserId;
			d_nome=(string)fbJS["first_name"]+" "+(string)fbJS["last_name"];
			d_email=(string)fbJS["email"];
			Debug.Log("IPMAN FB TOKEN="+(string.IsNullOrEmpty(FB.AccessToken)?"vazio":"***"));
			d_token=FB.AccessToken;
			Debug.Log("IPMAN VAI ATUALIZAR");
			salvarDadosJson(true);
			GameObject.Find("faceBt").SetActive(false);
		}
		// Runs for every reply that has no error, including a registered user whose id is
		// unchanged.
		GameObject.Find("preInicial").GetComponent<preInicial>().sincronizaFacebook();
    }
	/// <summary>
	/// Zeroes d_id and stores the given Facebook id, then saves and uploads; enviaDadosServidor
	/// then takes the id from the server reply.
	/// </summary>
	public static void atualizaDadosUser(string novoIdFace){
		d_id=0;
		d_idFacebook=novoIdFace;
		salvarDadosJson(true);
	}
}
