// The start: does Unity's part for the first scene. It starts the game's server stand-in and points
// the game at it, builds what that scene holds (preInicial and the push plug-in's ECPNManager),
// runs about three seconds of frames and prints where the boot went. Argument: the data folder
// (LanriNex is made inside it).
using System;
using System.IO;
using UnityEngine;

class Program {
	static void Main(string[] args) {
		string pasta = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "bolaazul");
		Application.persistentDataPath = Path.Combine(Path.GetFullPath(pasta), "com.obtelix.bolaazul", "files");
		Est.pathObtelix = new Servidor().url;
		new GameObject("preInicial").AddComponent<preInicial>();
		new GameObject("ECPNManager").AddComponent<ECPNManager>();
		Motor.Roda(3);
		Console.WriteLine("nivel: " + Application.loadedLevelName);
		Console.WriteLine("LanriNex: " + Est.pathPadrao);
		Console.WriteLine("descontos: " + Est.pontos5 + " = 5%, " + Est.pontos10 + " = 10%, " + Est.pontos15 + " = 15% em " + Est.pathDesconto5);
		Console.WriteLine("registro: " + Est.usuarioJSON.ToString());
	}
}
