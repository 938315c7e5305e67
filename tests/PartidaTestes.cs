using UnityEngine;
using Xunit;

// Playing a level: start, controls, hits, items, triggers, level end, continues, pause, smasher.
public class PartidaTestes : Base {
	static T Fim<T>(string nome) where T : Component { return Est.endScreen.transform.Find(nome).GetComponent<T>(); }

	static void Passo(Player p, GameObject chao, float x, float y, bool segura = true) {
		Input.botao = segura;
		Input.mousePosition = new Vector3(x, y, 0);
		if(chao) Bate(p, chao);
		Motor.Frame();
	}

	static void Perde(Player p) {
		for(int i = 0; i < 3; i++) {
			p.Hit();
			Motor.Roda(0.85f);
		}
	}

	[Theory]
	[InlineData(0, "00:59")]
	[InlineData(1, "01:19")]
	[InlineData(2, "01:59")]
	public void InicioDaFaseComPanoramaQueUmToquePula(int nivel, string tempo) {
		Player.timeEntrada = 0;
		Fase(nivel);
		Assert.False(Est.pauseScreen.activeSelf || Est.endScreen.activeSelf);
		Assert.Equal("TemaGorila", Player.mainMusic.clip.name);
		Assert.True(Player.mainMusic.isPlaying && Est.freeze);
		Vector3 antes = Est.tudo.position;
		Motor.Frame();
		Assert.NotEqual(antes, Est.tudo.position);
		Input.botaoDown = true;
		Motor.Frame();
		Assert.False(Est.freeze);
		Assert.Equal(tempo, C<tk2dTextMesh>("timeText").text);
		Assert.Equal("vCheia", Sprite("vida2"));
	}

	[Fact]
	public void ControlesPulaDeslizaParaSobeEEsquiva() {
		Player p = Fase();
		GameObject chao = Peca("chao", "0");
		AudioSource som = p.GetComponent<AudioSource>();
		tk2dSpriteAnimator anim = p.GetComponent<tk2dSpriteAnimator>();
		Passo(p, chao, 10, 100);
		Passo(p, chao, 10, 150);
		Assert.Equal(new Vector3(20, 60, 0), p.rigidbody.velocity);
		Assert.Equal("pulando", anim.atual);
		Passo(p, chao, 10, 100);
		Assert.Equal("slide", anim.atual);
		Assert.Equal(0, p.GetComponent<CapsuleCollider>().direction);
		for(int i = 0; i < 60; i++) Passo(p, chao, 10, 100, false);
		for(int i = 0; i < 20; i++) Passo(p, chao, 10, 100);
		Assert.Equal("parado", anim.atual);
		Assert.Equal(new[] { "pulo1", "slide", "breaks" }, som.tocou);
		p.transform.localPosition = new Vector3(80, 5, 0);
		Passo(p, null, 100, 100, false);
		Passo(p, null, 100, 100, false);
		Assert.Equal("subindo", anim.atual);
		Assert.Equal(18, p.rigidbody.velocity.y);
		Passo(p, null, 100, 100);
		Passo(p, null, 150, 100);
		Assert.Equal(9, p.gameObject.layer);
		Input.botao = false;
		Motor.Roda(1.05f);
		Assert.Equal(0, p.gameObject.layer);
		p.transform.localPosition = new Vector3(79, 12.1f, 0);
		Motor.Frame();
		Assert.Equal(-0.75f, p.transform.localScale.x);
		Bate(p, Peca("chao", "2"));
		p.transform.localPosition = new Vector3(85, 20, 0);
		Passo(p, null, 100, 100, false);
		Assert.NotEqual("subindo", anim.atual);
		p.transform.localPosition = new Vector3(85, 55, 0);
		Passo(p, null, 100, 100, false);
		Assert.Equal("subindo", anim.atual);
	}

	[Fact]
	public void BatidaTiraVidaPiscaDerrubaDaEscadaEZeradaPerde() {
		Player p = Fase();
		p.Hit();
		Motor.Frame();
		Assert.Equal("vVazia", Sprite("vida2"));
		Assert.NotEqual(1, p.GetComponent<tk2dSprite>().color.a);
		p.Hit();
		Motor.Roda(0.85f);
		Assert.Equal("vCheia", Sprite("vida1"));
		Assert.Equal(1, p.GetComponent<tk2dSprite>().color.a);
		p.transform.localPosition = new Vector3(80, 5, 0);
		Motor.Frame();
		p.Hit();
		Assert.Equal(20, p.rigidbody.velocity.y, 3);
		Assert.Equal(77, p.transform.localPosition.x, 3);
		Motor.Roda(0.85f);
		p.Hit();
		Motor.Roda(0.25f);
		Assert.False(Est.endScreen.activeSelf);
		Motor.Roda(0.1f);
		Assert.Equal("imgDer", Fim<tk2dSprite>("imgF").atual);
	}

	[Fact]
	public void ItensVidaEsmalteEToddyComModoOuro() {
		Player p = Fase();
		Entra(p, Peca("vidaI"));
		p.Hit();
		Motor.Frame();
		Assert.Equal("vVazia", Sprite("vida2"));
		Entra(p, Peca("esmalte"));
		Motor.Frame();
		Assert.Equal("250", C<tk2dTextMesh>("scoreText").text);
		Entra(p, Peca("toddy"));
		Assert.True(Time.timeScale == 0 && Est.freeze && Player.powerMusic.isPlaying);
		Motor.Frame();
		Assert.Equal(1, C<tk2dSpriteAnimator>("powerAnim").frame);
		Motor.Roda(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("starD", Sprite("star"));
		Assert.Equal("vCheiaD", Sprite("vida1"));
		p.Hit(1);
		Motor.Frame();
		Assert.Equal("300", C<tk2dTextMesh>("scoreText").text);
		Assert.Equal("vCheiaD", Sprite("vida1"));
		Motor.Roda(9);
		Assert.Equal("star", Sprite("star"));
		Assert.True(Player.mainMusic.isPlaying && !Player.powerMusic.isPlaying);
	}

	[Fact]
	public void GatilhosTutorialBuracoETela() {
		Player p = Fase();
		Entra(p, Peca("balao", "pulo"));
		Assert.True(Est.freeze);
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Equal("pulo", Sprite("titulo"));
		Motor.Roda(0.2f);
		Assert.Equal(100, C<Animation>("tutoScreen")["pulo"].speed);
		Input.botaoDown = true;
		Motor.Frame();
		Assert.NotNull(GameObject.Find("tutoScreen"));
		Motor.Roda(5);
		Input.botaoDown = true;
		Motor.Frame();
		Assert.Null(GameObject.Find("tutoScreen"));
		Assert.True(Time.timeScale == 1 && !Est.freeze);
		PlayerPrefs.SetInt("tuto", 1);
		Entra(p, Peca("balao", "desliza"));
		Assert.Null(GameObject.Find("tutoScreen"));
		Entra(p, Peca("setBuraco", "setBuraco_3"));
		Assert.Equal("3", Est.numBuracoSaida);
		GameObject tela = Peca("tela");
		Entra(p, tela);
		Assert.Equal(0, p.GetComponent<tk2dSprite>().color.r);
		Entra(p, tela, "OnTriggerExit");
		Assert.Equal(Color.white, p.GetComponent<tk2dSprite>().color);
	}

	[Theory]
	[InlineData(0, 7, "nextFaseBt")]
	[InlineData(2, 13, "ultimaFaseOkBt")]
	public void FimDaFaseGanhaComBonusEGuarda(int nivel, float espera, string botao) {
		Player p = Fase(nivel);
		Est.scoreTotal = 100;
		p.Hit();
		Motor.Roda(0.9f);
		Entra(p, Peca("esmalte"));
		Campo(p, "tempoDecorido", 37.6f);
		Bate(p, Peca("end"));
		Motor.Roda(espera);
		Assert.Equal("720", Fim<tk2dTextMesh>("pontosFase").text);
		Assert.Equal("820", Fim<tk2dTextMesh>("pontos1").text);
		Assert.Equal("0:37", Fim<tk2dTextMesh>("tempoRes").text);
		Assert.Equal(820, Est.d_pontos);
		Assert.Equal("btSeguir", Fim<tk2dSprite>(botao).atual);
		Assert.Equal(nivel + 1, Est.level);
		Assert.Contains("\"pontos\":\"820\"", Arquivo("usuario.txt"));
		Assert.Equal(820, servidor.jogadores.Find(j => j["id"].AsInt == Est.d_id)["pontos"].AsInt);
		Assert.Equal(1, PlayerPrefs.GetInt("tuto"));
	}

	[Theory]
	[InlineData(2, "bigRestartBt", true)]
	[InlineData(1, "bolaBt", false)]
	public void FimDaFasePerdeContaMortesEContinuaOuVolta(int continues, string sprite, bool continua) {
		Player p = Fase(1);
		Est.numContinues = continues;
		Perde(p);
		Assert.Equal(1, Est.d_mortefase2);
		Assert.Equal(1, Est.mortesgeral[1]);
		Assert.Equal(sprite, Fim<tk2dSprite>("nextFaseBt").atual);
		Assert.Equal(continua, Fim<Transform>("homeBt").gameObject.activeSelf);
		Assert.Contains("0,1,0,0", Arquivo("usuario.txt"));
		Clica("nextFaseBt");
		Assert.Equal(continues - 1, Est.numContinues);
		Motor.Roda(1.3f);
		Assert.Equal(continua, GameObject.Find("hqGO") != null);
		Assert.Equal(continua ? "game2" : "inicial", Application.loadedLevelName);
	}

	[Fact]
	public void DepoisDaUltimaFaseTelaFinalEQuadrinho() {
		Player p = Fase(2);
		Bate(p, Peca("end"));
		Motor.Roda(13);
		Clica("ultimaFaseOkBt");
		Motor.Frame();
		Clica("ultimaOkBt");
		Assert.Equal("bolada", GameObject.Find("hqGO").transform.Find("comp").GetComponent<tk2dTextMesh>().text);
		Est.level = 4;
		new GameObject("r").AddComponent<BtRestart>().onClick();
		Motor.Frame();
		Assert.Equal("game2", Application.loadedLevelName);
	}

	[Fact]
	public void BotaoSeguirApagadoAbreProximoQuadrinho() {
		Fase(1);
		Est.endScreen.SetActive(true);
		Motor.Frame();
		C<tk2dSprite>("nextFaseBt").color = new Color(1, 1, 1, 0.3f);
		Clica("nextFaseBt");
		Assert.Equal("hq31", GameObject.Find("hqGO").transform.Find("q1").GetComponent<tk2dSprite>().atual);
	}

	[Fact]
	public void PausaEDespausaComAMusicaCerta() {
		Player p = Fase();
		Clica("pauseBt");
		Assert.True(Time.timeScale == 0 && !Player.mainMusic.isPlaying && Est.pauseScreen.activeSelf);
		Assert.False(C<tk2dUIItem>("pauseBt").enabled);
		GameObject.Find("duvScreen").transform.position = Vector3.zero;
		Clica("bigPauseBt");
		Assert.True(Time.timeScale == 1 && Player.mainMusic.isPlaying && !Est.pauseScreen.activeSelf);
		Assert.True(C<tk2dUIItem>("pauseBt").enabled);
		Assert.Equal(Vector3.one * 9999, GameObject.Find("duvScreen").transform.position);
		new GameObject("bp").AddComponent<BtPause>().onClick();
		Assert.True(Est.paused);
		Input.teclas.Add(KeyCode.Escape);
		Motor.Frame();
		Assert.False(Est.paused);
		Input.teclas.Add(KeyCode.Escape);
		Motor.Frame();
		Assert.True(Est.paused);
		p.tPUp = 5;
		Clica("pauseBt");
		Assert.True(Player.powerMusic.isPlaying);
		Motor.Pausa(true);
		Assert.True(Est.paused && Time.timeScale == 0);
	}

	[Fact]
	public void SmasherVoltaABaterDepoisDeTimetoLayer() {
		Player p = Fase();
		GameObject basse = Peca("hit", "basse");
		basse.transform.parent = Obj("smasher", typeof(Smasher)).transform;
		Bate(p, basse);
		Assert.Equal(1, basse.layer);
		Motor.Roda(0.2f);
		Assert.Equal(1, basse.layer);
		Motor.Roda(0.1f);
		Assert.Equal(0, basse.layer);
	}
}
