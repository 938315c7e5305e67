// Stand-in for the Unity 4 engine (UnityEngine), not the engine: only the members the game's scripts
// call, plus a host side (Motor) that runs frames and resets the world. Nothing is simulated, drawn
// or heard: velocities, clips and sprites are only kept, contacts come by SendMessage, and a WWW
// that a coroutine waits on is awaited before that coroutine goes on in the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine {
	public class Object {
		string nome;
		public virtual string name { get { return nome; } set { nome = value; } }
		internal virtual bool morto { get { return false; } }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.morto; }
		public static bool operator ==(Object a, Object b) {
			if(!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Only a GameObject can be passed here; a Component throws InvalidCastException in this
		/// stub, unlike Unity, which destroys just that component.
		/// </summary>
		public static void Destroy(Object o) { Motor.destruir.Add((GameObject)o); }
		public static void DontDestroyOnLoad(Object o) { ((o as GameObject) ?? ((Component)o).gameObject).fica = true; }
		public static Object FindObjectOfType(Type t) { return Motor.Vivos<Component>().FirstOrDefault(t.IsInstanceOfType); }
		/// <summary>
		/// Only a GameObject can be cloned in this stub (a Component throws InvalidCastException),
		/// unlike Unity, which also clones a component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 pos, Quaternion rot) {
			GameObject g = ((GameObject)original).Clona(null);
			g.name = original.name + "(Clone)";
			g.transform.position = pos;
			g.transform.rotation = rot;
			foreach(Component c in g.Todos()) c.Msg("Awake");
			return g;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool destruido, fica, ativo = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform;
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			Motor.objs.Add(this);
		}
		internal override bool morto { get { return destruido; } }
		public bool activeSelf { get { return ativo; } }
		public bool activeInHierarchy { get { return ativo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool v) { ativo = v; }
		public T GetComponent<T>() where T : Component { return (T)comps.FirstOrDefault(c => c is T); }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.go = this;
			comps.Add(c);
			c.Msg("Awake");
			return c;
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public static GameObject Find(string n) { return Motor.objs.FirstOrDefault(g => g.name == n && g.activeInHierarchy); }
		/// <summary>
		/// A message that no component answers passes silently in this stub, unlike Unity, whose
		/// default SendMessage logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string metodo, object arg) { foreach(Component c in comps.ToArray()) c.Msg(metodo, arg); }

		internal IEnumerable<Component> Todos() { return comps.Concat(transform.filhos.SelectMany(t => t.gameObject.Todos())); }
		internal GameObject Clona(Transform pai) {
			GameObject g = new GameObject(name) { layer = layer, tag = tag, ativo = ativo };
			g.transform.parent = pai;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.rotation = transform.rotation;
			foreach(Component c in comps.Skip(1)) g.comps.Add(c.Copia(g));
			foreach(Transform t in transform.filhos) t.gameObject.Clona(g.transform);
			return g;
		}
		internal void Destroi() {
			destruido = true;
			Motor.objs.Remove(this);
			foreach(Transform t in transform.filhos.ToArray()) t.gameObject.Destroi();
			transform.parent = null;
		}
	}

	public class Component : Object {
		static Dictionary<string, MethodInfo> metodos = new Dictionary<string, MethodInfo>();
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override bool morto { get { return go.destruido; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }

		internal Component Copia(GameObject g) {
			Component c = (Component)MemberwiseClone();
			c.go = g;
			if(c is MonoBehaviour) ((MonoBehaviour)c).iniciou = false;
			return c;
		}
		// Calls the script's message (Awake, Update, OnCollisionEnter...), private too, as Unity does.
		internal void Msg(string m, params object[] a) {
			string k = GetType().FullName + "." + m + a.Length;
			MethodInfo mi;
			if(!metodos.TryGetValue(k, out mi))
				metodos[k] = mi = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == m && x.GetParameters().Length == a.Length);
			if(mi == null) return;
			try { mi.Invoke(this, a); }
			catch(TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool iniciou;
		public Coroutine StartCoroutine(IEnumerator e) {
			// The returned Coroutine carries nothing, and Rotina.Passo does not wait on one, so
			// yielding it only waits a frame, unlike Unity, which waits for that coroutine to
			// finish.
			if(e.MoveNext()) Motor.rotinas.Add(new Rotina { dono = this, e = e });
			return new Coroutine();
		}
		public static void print(object m) { Debug.Log(m); }
	}

	public class Transform : Component {
		Transform pai;
		internal List<Transform> filhos = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		// Parents only move their children: no rotation or scale is carried down.
		public Vector3 position {
			get { return pai == null ? localPosition : pai.position + localPosition; }
			set { localPosition = pai == null ? value : value - pai.position; }
		}
		public Transform parent {
			get { return pai; }
			set {
				Vector3 p = position;
				if(pai != null) pai.filhos.Remove(this);
				pai = value;
				if(value != null) value.filhos.Add(this);
				position = p;
			}
		}
		/// <summary>
		/// Only direct children are matched, by exact name, unlike Unity, which also takes a
		/// slash-separated path to deeper children.
		/// </summary>
		public Transform Find(string n) { return filhos.FirstOrDefault(t => t.name == n); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return a * -1; }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		public static Vector3 operator /(Vector3 a, float f) { return a * (1 / f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Random {
		internal static System.Random rnd = new System.Random();
		public static int Range(int min, int max) { return rnd.Next(min, max); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Motor.tempo; } }
	}

	public enum KeyCode { A = 97, Escape = 27 }

	// The host sets these for the coming frame; key and button presses last one frame.
	public static class Input {
		public static HashSet<KeyCode> teclas = new HashSet<KeyCode>();
		public static bool botao, botaoDown;
		public static Vector3 mousePosition;
		public static bool GetKeyDown(KeyCode k) { return teclas.Contains(k); }
		/// <summary>
		/// The button number is ignored in this stub, so every button reads the one host-set flag,
		/// unlike Unity, which reports each button apart.
		/// </summary>
		public static bool GetMouseButton(int b) { return botao; }
		public static bool GetMouseButtonDown(int b) { return botaoDown; }
	}

	public static class Screen {
		public static int width = 640, height = 960, sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "bolaazul", "com.obtelix.bolaazul", "files");
		public static string dataPath = AppContext.BaseDirectory, absoluteURL = "";
		public static int targetFrameRate;
		public static string loadedLevelName = "";
		internal static string proximo;
		public static List<string> urls = new List<string>();
		public static bool saiu;
		/// <summary>
		/// No scene is built in this stub: at the end of the frame, objects not kept by
		/// DontDestroyOnLoad are destroyed and only the level name changes, unlike Unity, which
		/// loads the new scene's objects.
		/// </summary>
		public static void LoadLevel(string n) { proximo = n; }
		/// <summary>
		/// Unlike Unity, nothing is opened or closed: the address, and the quit on the next line,
		/// are only logged and recorded for the host.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); urls.Add(url); }
		public static void Quit() { Debug.Log("Quit"); saiu = true; }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in this in-memory table, unlike Unity, which keeps PlayerPrefs on the
		/// device between runs.
		/// </summary>
		internal static Dictionary<string, object> dados = new Dictionary<string, object>();
		public static int GetInt(string k) { object v; return dados.TryGetValue(k, out v) ? (int)v : 0; }
		public static string GetString(string k) { object v; return dados.TryGetValue(k, out v) ? (string)v : ""; }
		public static void SetInt(string k, int v) { dados[k] = v; }
		public static void SetString(string k, string v) { dados[k] = v; }
	}

	public static class Debug {
		public static void Log(object m) { Console.WriteLine(m); }
	}

	public static class Resources {
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) { return Load(path, null); }
		/// <summary>
		/// The type argument is ignored in this stub, so a prefab, then a .txt, then a .wav is
		/// returned, unlike Unity, which returns only an asset of the asked type.
		/// </summary>
		public static Object Load(string path, Type tipo) {
			GameObject g;
			if(prefabs.TryGetValue(path, out g)) return g;
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if(File.Exists(f + ".txt")) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f + ".txt") };
			if(File.Exists(f + ".wav")) return new AudioClip { name = Path.GetFileName(path) };
			return null;
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop, isPlaying;
		public List<string> tocou = new List<string>();
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { tocou.Add(c == null ? null : c.name); }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> estados = new Dictionary<string, AnimationState>();
		public string atual;
		public bool isPlaying;
		public AnimationState this[string n] {
			get {
				AnimationState s;
				if(!estados.TryGetValue(n, out s)) estados[n] = s = new AnimationState();
				return s;
			}
		}
		public void Play(string n) { atual = n; isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationState {
		public float time, speed = 1;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class CapsuleCollider : Collider {
		public int direction;
		public Vector3 center;
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Collision(GameObject outro, Vector3 normal) {
			gameObject = outro;
			contacts = new[] { new ContactPoint { normal = normal } };
		}
		public Transform transform { get { return gameObject.transform; } }
	}

	public class GUIStyle {
	}

	public static class GUI {
		public static string ultimo;
		public static void Label(Rect r, string texto, GUIStyle estilo) { ultimo = texto; }
	}

	public class YieldInstruction {
	}

	public class Coroutine : YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal double fim;
		public WaitForSeconds(float s) { fim = Motor.tempo + s; }
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();
		public void AddField(string k, string v) { campos.Add(new KeyValuePair<string, string>(k, v)); }
		public void AddField(string k, int v) { AddField(k, v.ToString()); }
	}

	public class WWW {
		static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task envio;
		public string error, text = "";
		public WWW(string url) : this(url, null) {}
		public WWW(string url, WWWForm form) { envio = Envia(url, form); }
		async Task Envia(string url, WWWForm form) {
			try {
				HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.campos));
				text = await r.Content.ReadAsStringAsync();
				if(!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch(Exception e) {
				error = e.Message;
			}
		}
		public bool isDone { get { return envio.IsCompleted; } }
		internal void Espera() { envio.Wait(); }
	}

	class Rotina {
		public MonoBehaviour dono;
		public IEnumerator e;
		public bool Passo() {
			if(!dono) return false;
			object c = e.Current;
			if(c is WaitForSeconds && Motor.tempo < ((WaitForSeconds)c).fim) return true;
			if(c is WWW) ((WWW)c).Espera();
			return e.MoveNext();
		}
	}

	// The host side: runs frames as Unity's player loop would and resets the world between runs.
	public static class Motor {
		internal static List<GameObject> objs = new List<GameObject>();
		internal static List<GameObject> destruir = new List<GameObject>();
		internal static List<Rotina> rotinas = new List<Rotina>();
		internal static List<Action> adiadas = new List<Action>();
		internal static double tempo;

		internal static List<T> Vivos<T>() where T : Component {
			return objs.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToList();
		}
		// Start goes to the behaviours not started yet, every other message to the started ones.
		static void Chama(string m, bool start, params object[] a) {
			foreach(MonoBehaviour b in Vivos<MonoBehaviour>()) {
				if(!b || !b.enabled || !b.gameObject.activeInHierarchy || b.iniciou == start) continue;
				b.iniciou = true;
				b.Msg(m, a);
			}
		}
		// Runs something on the next frame, as a service's callback would arrive.
		internal static void Adia(Action a) { adiadas.Add(a); }

		public static void Frame(float dt = 1 / 60f) {
			Time.deltaTime = dt * Time.timeScale;
			tempo += Time.deltaTime;
			Action[] a = adiadas.ToArray();
			adiadas.Clear();
			foreach(Action f in a) f();
			Chama("Start", true);
			// FixedUpdate runs once per frame here while time runs, unlike Unity, which runs it
			// zero or more times per frame on a fixed timestep.
			if(Time.timeScale > 0) Chama("FixedUpdate", false);
			Chama("Update", false);
			foreach(Rotina r in rotinas.ToArray())
				if(!r.Passo()) rotinas.Remove(r);
			Chama("OnGUI", false);
			Input.teclas.Clear();
			Input.botaoDown = false;
			foreach(GameObject g in destruir.ToArray()) g.Destroi();
			destruir.Clear();
			if(Application.proximo != null) {
				foreach(GameObject g in objs.ToArray()) {
					Transform t = g.transform;
					while(t.parent != null) t = t.parent;
					if(!t.gameObject.fica) g.Destroi();
				}
				Application.loadedLevelName = Application.proximo;
				Application.proximo = null;
			}
		}
		public static void Roda(float segundos) {
			for(float t = 0; t < segundos; t += 1 / 60f) Frame();
		}
		public static void Pausa(bool p) { Chama("OnApplicationPause", false, p); }

		// Keeps a prefab out of the scene, for Resources.Load to hand out.
		public static GameObject Prefab(string path, GameObject g) {
			foreach(Component c in g.Todos().ToList()) objs.Remove(c.gameObject);
			Resources.prefabs[path] = g;
			return g;
		}

		public static void Zera() {
			objs.Clear();
			destruir.Clear();
			rotinas.Clear();
			adiadas.Clear();
			Resources.prefabs.Clear();
			PlayerPrefs.dados.Clear();
			tempo = 0;
			Time.timeScale = 1;
			Input.teclas.Clear();
			Input.botao = Input.botaoDown = false;
			Input.mousePosition = Vector3.zero;
			Screen.width = 640;
			Screen.height = 960;
			Application.loadedLevelName = "";
			Application.proximo = null;
			Application.urls.Clear();
			Application.saiu = false;
			AudioListener.pause = false;
			GUI.ultimo = null;
			FB.conta = null;
			FB.Logout();
			AdMobAndroid.log.Clear();
			AdMobAndroid.pronto = false;
		}
	}
}
