using System.Linq;
using UnityEngine;
using Xunit;

// The world around the runner: the ape, balls, audience, clouds, HUD and FPS counter.
public class MundoTestes : Base {
	static Bola NovaBola() {
		GameObject b = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Bola"), Vector3.zero, Quaternion.identity);
		Motor.Frame();
		return b.GetComponent<Bola>();
	}

	static string Anim(Component c) { return c.GetComponent<tk2dSpriteAnimator>().atual; }

	[Theory]
	[InlineData(0, 5)]
	[InlineData(3, 2.5f)]
	public void GorilaJogaNoRitmoDoNivelAteOLimite(int nivel, float intervalo) {
		Fase(nivel);
		Gorila g = C<Gorila>("Gorila");
		Motor.Roda(0.45f);
		Assert.Null(Anim(g));
		Motor.Roda(0.1f);
		Assert.Equal("joga", Anim(g));
		Motor.Roda(0.15f);
		Assert.Equal(1, Est.numBalls);
		Assert.Equal(Est.elements, GameObject.Find("Bola(Clone)").transform.parent);
		Motor.Roda(0.4f);
		Assert.Equal("idle", Anim(g));
		Motor.Roda(intervalo - 0.7f);
		Assert.Equal(1, Est.numBalls);
		Motor.Roda(0.3f);
		Assert.Equal(2, Est.numBalls);
		Est.numBalls = 21;
		Motor.Roda(intervalo + 0.2f);
		Assert.Equal(21, Est.numBalls);
		Est.numBalls = 0;
		Est.paused = true;
		Motor.Roda(0.6f);
		Assert.Equal(0, Est.numBalls);
		Est.paused = false;
		Motor.Roda(0.7f);
		Assert.Equal(1, Est.numBalls);
	}

	[Fact]
	public void GorilaJogaMaisRapidoDoAndar7() {
		Player p = Fase(2);
		Campo(p, "floor", 6);
		p.transform.localPosition = new Vector3(85, 252.1f, 0);
		Motor.Frame();
		Assert.Equal(1.5f, C<Gorila>("Gorila").tRate);
	}

	[Theory]
	[InlineData(0, 18, 10)]
	[InlineData(1, -23.4f, 25)]
	public void BolaNovaContaETomaRumo(int nivel, float vx, float vy) {
		Fase(nivel);
		Bola b = NovaBola();
		Assert.Equal(1, Est.numBalls);
		Assert.Equal(new Color(.7f, .7f, 1, 1), b.GetComponent<tk2dSprite>().color);
		Assert.Equal(0.8f, b.transform.localScale.x, 3);
		Assert.Equal(vx, b.rigidbody.velocity.x, 3);
		Assert.Equal(vy - 70 / 60f, b.rigidbody.velocity.y, 3);
	}

	[Fact]
	public void BolaQuicaGastaVidaNaParedeEAcertaOCorredor() {
		Player p = Fase();
		Bola b = NovaBola();
		Bate(b, Peca("chao", "3"));
		Assert.Equal(new Vector3(18, 45, 0), b.rigidbody.velocity);
		GameObject parede = Peca("parede");
		for(int i = 0; i < 14; i++) Bate(b, parede);
		Motor.Frame();
		Assert.Equal("idle", Anim(b));
		Bate(b, parede);
		Motor.Frame();
		Assert.Equal("die", Anim(b));
		Assert.Equal(0, Est.numBalls);
		Motor.Roda(0.35f);
		Assert.False(b);
		b = NovaBola();
		Bate(b, p.gameObject);
		Assert.Equal("die", Anim(b));
		Motor.Frame();
		Assert.Equal("vVazia", Sprite("vida2"));
		b = NovaBola();
		Player.fimGame = true;
		Motor.Frame();
		Assert.Equal("die", Anim(b));
		Motor.Roda(0.35f);
		Assert.Equal(0, Est.numBalls);
	}

	[Fact]
	public void BolaNoBuracoSomeESaiNoOutro() {
		Fase();
		Bola b = NovaBola();
		GameObject b1 = Peca("buracoP", "buraco1");
		Est.numBuracoSaida = "0";
		Entra(b, b1);
		Assert.Equal(8, b.gameObject.layer);
		Assert.Equal(new Vector3(0.8f, 0.8f, 0.064f), b.transform.localScale);
		Est.numBuracoSaida = "2";
		GameObject b2 = Obj("buraco2");
		b2.transform.position = new Vector3(30, 40, 0);
		Transform alerta = Obj("alertaBur").transform;
		alerta.parent = b2.transform;
		Entra(b, b1);
		Assert.Equal(1, b.gameObject.layer);
		Assert.Equal(Vector3.zero, b.transform.localScale);
		Assert.Equal(new Vector3(30, 40, 0), b.transform.position);
		Assert.Equal(Vector3.one, alerta.localScale);
		Motor.Roda(0.72f);
		Assert.Equal(8, b.gameObject.layer);
		Assert.Equal(Vector3.zero, alerta.localScale);
		Assert.Equal(Vector3.zero, b.transform.localScale);
		Motor.Roda(0.72f);
		Assert.Equal(new Vector3(0.8f, 0.8f, 0.064f), b.transform.localScale);
	}

	[Fact]
	public void PlateiaJogaPipocaQueAcertaOuEspatifa() {
		Fase();
		CineGuy c = Obj("cine", typeof(tk2dSpriteAnimator), typeof(CineGuy)).GetComponent<CineGuy>();
		c.nome = "moca";
		Motor.Frame();
		Campo(c, "timeToThrow", 0.2f);
		Motor.Roda(0.25f);
		Assert.Equal("mocaT", Anim(c));
		Motor.Roda(0.15f);
		GameObject pip = GameObject.Find("pipoca(Clone)");
		Assert.Equal(Est.elements, pip.transform.parent);
		Motor.Roda(0.4f);
		Assert.Equal("moca", Anim(c));
		Motor.Roda(3.2f);
		Assert.Equal("mocaT", Anim(c));
		Bate(pip.GetComponent<Pipoca>(), GameObject.Find("heroi"));
		Assert.True(pip.collider.isTrigger);
		Motor.Frame();
		Assert.Equal("vVazia", Sprite("vida2"));
		Bate(pip.GetComponent<Pipoca>(), Peca("chao"));
		Assert.Equal("pipoca2", pip.GetComponent<tk2dSprite>().atual);
		Motor.Roda(0.35f);
		Assert.False(pip);
		pip = GameObject.Find("pipoca(Clone)");
		Player.fimGame = true;
		Motor.Frame();
		Assert.Equal("pipoca2", pip.GetComponent<tk2dSprite>().atual);
	}

	[Fact]
	public void NuvemAndaEVoltaPelaEsquerda() {
		Transform n = Obj("nuvem", typeof(Nuvem)).transform;
		n.position = new Vector3(150, 60, 9);
		Motor.Frame();
		Assert.InRange(n.position.x, 150 + 5 / 60f, 150 + 9 / 60f);
		Est.paused = true;
		Motor.Roda(3);
		Assert.InRange(n.position.x, 150, 151);
		Est.paused = false;
		Motor.Roda(2.1f);
		Assert.InRange(n.position.x, -55, -45);
		Assert.InRange(n.position.y, 50, 179);
		Assert.Equal(9, n.position.z);
	}

	[Fact]
	public void InterfaceMostraVidasTempoPontosEOuro() {
		Fase();
		InterfaceG i = C<InterfaceG>("interfac");
		i.setInterface(2, 125.7f, 300);
		Assert.Equal(new[] { "vCheia", "vCheia", "vVazia" }, new[] { "vida0", "vida1", "vida2" }.Select(Sprite));
		Assert.Equal("02:05", C<tk2dTextMesh>("timeText").text);
		Assert.Equal("300", C<tk2dTextMesh>("scoreText").text);
		i.setGold(true);
		Assert.Equal(new[] { "vCheiaD", "vVaziaD", "starD", "fTimerD", "pauseD" }, new[] { "vida1", "vida2", "star", "fTimer", "pauseBt" }.Select(Sprite));
	}

	[Fact]
	public void FpsContaQuadrosDesenhaESobreviveATrocaDeNivel() {
		FPSDisplayScript f = Obj("fps", typeof(FPSDisplayScript)).GetComponent<FPSDisplayScript>();
		for(int i = 0; i < 120; i++) Motor.Frame(1 / 30f);
		Assert.InRange(f.lastFPS, 30, 32);
		Assert.Equal(f.lastFPS.ToString(), GUI.ultimo);
		Application.LoadLevel("game1");
		Motor.Roda(2.1f);
		Assert.True(f);
		Assert.InRange(f.lastFPS, 60, 62);
	}
}
