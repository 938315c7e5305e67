/*
 * Tests the title scene, its menu buttons, starting a new game and the comic screen, using the
 * Base helpers Titulo, Clica, C, Sprite and Motor. Screen, Input, PlayerPrefs and Time are set
 * directly, and the results are read back from recording members. These include Animation.atual,
 * tk2dSprite.atual, AudioSource.tocou, AdMobAndroid.log, Application.urls, Application.saiu and
 * Application.loadedLevelName. Screens that are hidden sit at position 9999, and showing one moves
 * it to a small negative z.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The title screen, its menus, a new game and the comic.
public class TituloTestes : Base {
	static Vector3 Pos(string nome) { return GameObject.Find(nome).transform.position; }

	[Fact]
	public void InicialEstacionaTelasEMostraFaceDepoisDe3s() {
		// With a 1080x1920 screen, barraInf is expected at y -52. The precision argument 0
		// compares the values rounded to whole numbers.
		Screen.width = 1080;
		Screen.height = 1920;
		int abriu = Est.d_abriu;
		Titulo();
		foreach(string t in new[] { "duvScreen", "exitScreen", "faceScreen", "descontoScreen" }) Assert.Equal(Vector3.one * 9999, Pos(t));
		Assert.Equal("btSound", Sprite("btSom"));
		Assert.Equal(abriu + 1, Est.d_abriu);
		Assert.Equal(-52, Pos("barraInf").y, 0);
		Animation a = C<Animation>("interfac");
		Assert.Equal("telaInicial", a.atual);
		Assert.Equal(0.6f, a["telaInicial"].time);
		Assert.Contains("hideBanner True", AdMobAndroid.log);
		// At 2.9 seconds the face screen must still be parked; by 3.1 seconds it must be at z -7,
		// with mostrouFace stored as 1.
		Motor.Roda(2.9f);
		Assert.Equal(9999, Pos("faceScreen").z);
		Motor.Roda(0.2f);
		Assert.Equal(new Vector3(0, 0, -7), Pos("faceScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("mostrouFace"));
	}

	[Fact]
	public void InicialComFacebookEscondeFaceBt() {
		// With a Facebook id and sound off, faceBt is removed, barraInf stays at zero and the face
		// screen never appears.
		Est.d_idFacebook = "fb1";
		Est.som = false;
		Titulo();
		Assert.Null(GameObject.Find("faceBt"));
		Assert.Equal("btSoundoff", Sprite("btSom"));
		Assert.Equal(Vector3.zero, Pos("barraInf"));
		Motor.Roda(3.1f);
		Assert.Equal(9999, Pos("faceScreen").z);
	}

	[Fact]
	public void VoltarAbreCirculoDepoisPerguntaSeSai() {
		Titulo();
		// The first Escape opens the circle instead of the exit screen.
		Input.teclas.Add(KeyCode.Escape);
		Motor.Frame();
		Assert.Equal("cirOpen", C<Animation>("circ").atual);
		Assert.Equal(9999, Pos("exitScreen").z);
		// With the circle's scale forced to one, a second key (here A) is expected to bring up the
		// exit screen.
		GameObject.Find("circ").transform.localScale = Vector3.one;
		Input.teclas.Add(KeyCode.A);
		Motor.Frame();
		Assert.Equal(-7, Pos("exitScreen").z);
		Assert.Equal("btExit2", Sprite("btExit"));
	}

	[Fact]
	public void BotoesDoMenu() {
		Titulo();
		Clica("btSom");
		Assert.Equal("btSoundoff", Sprite("btSom"));
		Assert.True(AudioListener.pause);
		Clica("btSom");
		Assert.Equal("btSound", Sprite("btSom"));
		Assert.False(AudioListener.pause);
		Clica("btDuv");
		Assert.Equal(-6, Pos("duvScreen").z);
		Assert.Equal("totorial", Sprite("logo"));
		Clica("okDuvBt");
		Assert.Equal(9999, Pos("duvScreen").z);
		Assert.Equal("btDuv", Sprite("btDuv"));
		Clica("btExit");
		Assert.Equal(-7, Pos("exitScreen").z);
		Clica("noBt");
		Assert.Equal(9999, Pos("exitScreen").z);
		Assert.Equal("btExit", Sprite("btExit"));
		Clica("okBt");
		Assert.True(Application.saiu);
		Clica("optBt");
		Assert.Equal("cirOpen", C<Animation>("circ").atual);
		GameObject.Find("circ").transform.localScale = Vector3.one;
		Clica("optBt");
		Assert.Equal("cirClose", C<Animation>("circ").atual);
		GameObject.Find("faceScreen").transform.position = Vector3.zero;
		Clica("noFaceBt");
		Assert.Equal(9999, Pos("faceScreen").z);
		GameObject.Find("descontoScreen").transform.position = Vector3.zero;
		Clica("okDesconto");
		Assert.Equal(9999, Pos("descontoScreen").z);
		Clica("playerBt");
		Clica("portaBt");
		Clica("btLoja");
		// The three link buttons must open their URLs in click order.
		Assert.Equal(new[] { "http://www.studio.example", "http://www.channel.example", "http://loja.channel.example/" }, Application.urls);
		Clica("homeBt");
		Assert.Equal(-8.5f, Pos("exitScreen").z);
		// timeScale is set to 0 first so the test can tell that homeOkBt restores it to 1. The
		// scene load then shows up only after a frame.
		Time.timeScale = 0;
		Clica("homeOkBt");
		Assert.Equal(1, Time.timeScale);
		Motor.Frame();
		Assert.Equal("inicial", Application.loadedLevelName);
		Time.timeScale = 0;
		new GameObject("home").AddComponent<BtHome>().onClick();
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void NovoJogoAbreOQuadrinhoDoNivel0() {
		Titulo();
		// Leftover level, score and continues are set so the test can check that playBt resets
		// them to 0, 0 and 5.
		Est.level = 4;
		Est.scoreTotal = 300;
		Est.numContinues = 1;
		C<AudioSource>("interfac").Play();
		Clica("playBt");
		Assert.Equal(new[] { 0, 0, 5 }, new[] { Est.level, (int)Est.scoreTotal, Est.numContinues });
		Assert.False(C<AudioSource>("interfac").isPlaying);
		Assert.Equal(new Vector3(0, 0, -9), Pos("hqGO"));
		Assert.Equal("hq11", GameObject.Find("hqGO").transform.Find("q1").GetComponent<tk2dSprite>().atual);
	}

	[Theory]
	[InlineData(1, "hq1", "fase1", "", "game1", 0)]
	[InlineData(5, "hq2", "fase2", "bolada", "game2", 4)]
	[InlineData(7, "hq1", "fase1", "trepada", "game1", 6)]
	public void QuadrinhoMostraArteSonsECarregaAFase(int n, string hq, string fase, string comp, string cena, int nivel) {
		Titulo();
		HQ h = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/hq"), Vector3.zero, Quaternion.identity)).GetComponent<HQ>();
		h.setHq(n);
		Transform t = h.transform;
		Assert.Equal(new[] { hq + "1", hq + "2", hq + "3", fase }, new[] { "q1", "q2", "q3", "fase" }.Select(q => t.Find(q).GetComponent<tk2dSprite>().atual));
		Assert.Equal(comp, t.Find("comp").GetComponent<tk2dTextMesh>().text);
		// 3.7 seconds must cover all four sounds of the comic.
		Motor.Roda(3.7f);
		Assert.Equal(new[] { "woosh1", "woosh1", "gorilao", "woosh1" }, h.GetComponent<AudioSource>().tocou);
		// An interstitial is requested before each of the two clicks, yet only one display may be
		// logged.
		AdMobAndroid.requestInterstital("x");
		Clica("okHQBt");
		AdMobAndroid.requestInterstital("x");
		Clica("okHQBt");
		Assert.Single(AdMobAndroid.log, "displayInterstital");
		Assert.Equal(nivel, Est.level);
		Assert.Equal("carregando...", C<tk2dTextMesh>("loading").text);
		// The scene must still be unloaded at 0.9 seconds and loaded by 1.1 seconds.
		Motor.Roda(0.9f);
		Assert.Equal("", Application.loadedLevelName);
		Motor.Roda(0.2f);
		Assert.Equal(cena, Application.loadedLevelName);
	}
}
