// The start: does Unity's part for the first scene. It builds what that scene holds (preInicial
// and the push plug-in's ECPNManager), runs about three seconds of frames and prints where the
// boot went. Argument: the data folder (LanriNex is made inside it).
using System;
using System.IO;
using UnityEngine;

class Program {
	static void Main(string[] args) {
		string pasta = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "bolaazul");
		Application.persistentDataPath = Path.Combine(Path.GetFullPath(pasta), "com.obtelix.bolaazul", "files");
		new GameObject("preInicial").AddComponent<preInicial>();
		new GameObject("ECPNManager").AddComponent<ECPNManager>();
		Motor.Roda(3);
		Console.WriteLine("nivel: " + Application.loadedLevelName);
		Console.WriteLine("LanriNex: " + Est.pathPadrao);
		Console.WriteLine("registro: " + Est.usuarioJSON.ToString());
	}
}
