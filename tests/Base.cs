using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world, fresh game statics and a fresh data folder.
public class Base : IDisposable {
	protected static Servidor servidor = new Servidor();
	protected string pasta = Path.Combine(Path.GetTempPath(), "bolaazul-teste-" + Guid.NewGuid().ToString("N"));
	// Est's statics as a fresh process has them, read before any test runs and put back before each.
	static FieldInfo[] campos = typeof(Est).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	static object[] iniciais = campos.Select(c => Copia(c.GetValue(null))).ToArray();

	static object Copia(object v) {
		Array a = v as Array;
		if(a == null) return v;
		a = (Array)a.Clone();
		for(int i = 0; i < a.Length; i++) a.SetValue(Copia(a.GetValue(i)), i);
		return a;
	}

	public Base() {
		Motor.Zera();
		for(int i = 0; i < campos.Length; i++) campos[i].SetValue(null, Copia(iniciais[i]));
		Player.fimGame = false;
		Player.timeEntrada = 10;
		Application.persistentDataPath = Path.Combine(pasta, "com.obtelix.bolaazul", "files");
		Est.pathObtelix = servidor.url;
	}

	public void Dispose() {
		if(Directory.Exists(pasta)) Directory.Delete(pasta, true);
	}

	protected string Arquivo(string nome) { return File.ReadAllText(Path.Combine(Est.pathPadrao, nome)); }

	// The first scene, as the example builds it. With busca, the data files are already there and
	// no date is stored, so the boot fetches the discount table.
	protected ECPNManager Boot(bool busca = false) {
		if(busca) {
			Directory.CreateDirectory(Path.Combine(pasta, "LanriNex"));
			foreach(string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*.txt"))
				File.Copy(f, Path.Combine(pasta, "LanriNex", Path.GetFileName(f)));
		}
		new GameObject("preInicial").AddComponent<preInicial>();
		ECPNManager e = new GameObject("ECPNManager").AddComponent<ECPNManager>();
		Motor.Frame();
		Motor.Frame();
		return e;
	}

	protected static GameObject Obj(string nome, params Type[] tipos) {
		GameObject g = new GameObject(nome);
		foreach(Type t in tipos) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(g, null);
		return g;
	}

	protected static T C<T>(string nome) where T : Component { return GameObject.Find(nome).GetComponent<T>(); }

	protected static string Sprite(string nome) { return C<tk2dSprite>(nome).atual; }

	protected static void Clica(string nome) { C<Botao>(nome).onClick(); }

	// The comic prefab, as Prefabs/hq holds it.
	protected static void PrefabHq() {
		GameObject hq = Obj("hq", typeof(Animation), typeof(AudioSource), typeof(HQ));
		foreach(string n in "q1 q2 q3 fase".Split(' ')) Obj(n, typeof(tk2dSprite)).transform.parent = hq.transform;
		Obj("comp", typeof(tk2dTextMesh)).transform.parent = hq.transform;
		Motor.Prefab("Prefabs/hq", hq);
	}

	// The title screen's objects that its scripts look up, as the scene holds them, started.
	protected static void Titulo() {
		Obj("interfac", typeof(Inicial), typeof(Animation), typeof(AudioSource));
		foreach(string n in "duvScreen exitScreen faceScreen descontoScreen barraInf".Split(' ')) Obj(n);
		Obj("circ", typeof(Animation)).transform.localScale = Vector3.zero;
		foreach(string n in "pontos descont1 descont2 descont3 codigo loading".Split(' ')) Obj(n, typeof(tk2dTextMesh));
		foreach(string n in "ok0 ok1 ok2 logo".Split(' ')) Obj(n, typeof(tk2dSprite)).GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.3f);
		Obj("TextInput", typeof(tk2dUITextInput));
		PrefabHq();
		foreach(string n in "btSom btDuv btExit okDuvBt noBt okBt optBt noFaceBt faceBt okFaceBt descontoBt okDesconto rankBt playBt playerBt portaBt btLoja homeBt homeOkBt okHQBt".Split(' '))
			Obj(n, typeof(tk2dSprite), typeof(Botao));
		Motor.Frame();
	}

	// The game scene (game1..game3) after a boot: every object that Player, Est, InterfaceG and the
	// level end look up, the runner heroi under tudo, and the prefabs its scripts load.
	protected Player Fase(int nivel = 0) {
		Boot();
		Application.loadedLevelName = "game" + (nivel % 3 + 1);
		Est.level = nivel;
		PrefabHq();
		Motor.Prefab("Prefabs/Bola", Obj("Bola", typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(Bola)));
		Motor.Prefab("Prefabs/pipoca", Obj("pipoca", typeof(tk2dSprite), typeof(Rigidbody), typeof(Collider), typeof(Pipoca)));
		GameObject tudo = Obj("tudo", typeof(Dados));
		tudo.GetComponent<Dados>().hFloors = Enumerable.Range(0, 10).Select(i => 10f + 40 * i).ToArray();
		foreach(string n in "cenario fundo chao elements duvScreen exitScreen balao pauseScreen ultimaScreen endScreen".Split(' ')) Obj(n);
		Obj("interfac", typeof(InterfaceG));
		foreach(string n in "tutoScreen balaoFinal estaticos".Split(' ')) Obj(n, typeof(Animation));
		foreach(string n in "btSom btDuv vida0 vida1 vida2 star fTimer titulo".Split(' ')) Obj(n, typeof(tk2dSprite));
		foreach(string n in "numContP timeText scoreText loading".Split(' ')) Obj(n, typeof(tk2dTextMesh));
		foreach(string n in "powerAnim marc Namorada".Split(' ')) Obj(n, typeof(tk2dSpriteAnimator));
		Obj("Gorila", typeof(tk2dSpriteAnimator), typeof(Gorila));
		Obj("pauseBt", typeof(tk2dSprite), typeof(tk2dUIItem), typeof(Botao));
		Obj("bigPauseBt", typeof(Botao));
		Transform fim = GameObject.Find("endScreen").transform;
		foreach(string n in "pontos1 pontos2 pontosFase pontosBola pontosItens bolasDest itensCol tempoRes vidas pontosTempo pontosVidas".Split(' '))
			Obj(n, typeof(tk2dTextMesh)).transform.parent = fim;
		Obj("numCont", typeof(tk2dTextMesh), typeof(Animation)).transform.parent = fim;
		foreach(string n in "item imgF nextFaseBt homeBt".Split(' ')) Obj(n, typeof(tk2dSprite), typeof(Botao)).transform.parent = fim;
		Obj("ultimaOkBt", typeof(Botao)).transform.parent = GameObject.Find("ultimaScreen").transform;
		GameObject h = Obj("heroi", typeof(AudioSource), typeof(CapsuleCollider), typeof(Rigidbody), typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Player));
		h.tag = "Player";
		h.transform.parent = tudo.transform;
		Motor.Frame();
		return h.GetComponent<Player>();
	}

	// A scene object that the runner or a ball touches, tagged as the scene tags it.
	protected static GameObject Peca(string tag, string nome = null) {
		GameObject g = Obj(nome ?? tag, typeof(Collider), typeof(Animation), typeof(tk2dSprite));
		g.tag = tag;
		return g;
	}

	protected static void Bate(Component alvo, GameObject outro, float normalY = 1) {
		alvo.gameObject.SendMessage("OnCollisionEnter", new Collision(outro, new Vector3(0, normalY, 0)));
	}

	protected static void Entra(Component alvo, GameObject outro, string msg = "OnTriggerStay") {
		alvo.gameObject.SendMessage(msg, outro.GetComponent<Collider>());
	}

	protected static void Campo(object o, string nome, object v) {
		o.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);
	}
}
