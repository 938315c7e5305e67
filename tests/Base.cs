using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world, fresh game statics and a fresh data folder.
public class Base : IDisposable {
	protected string pasta = Path.Combine(Path.GetTempPath(), "bolaazul-teste-" + Guid.NewGuid().ToString("N"));

	public Base() {
		Motor.Zera();
		typeof(Est).TypeInitializer.Invoke(null, null);
		Player.fimGame = false;
		Player.timeEntrada = 10;
		Application.persistentDataPath = Path.Combine(pasta, "com.obtelix.bolaazul", "files");
	}

	public void Dispose() {
		if(Directory.Exists(pasta)) Directory.Delete(pasta, true);
	}

	protected string Arquivo(string nome) { return File.ReadAllText(Path.Combine(Est.pathPadrao, nome)); }

	// The first scene, as the example builds it.
	protected ECPNManager Boot() {
		new GameObject("preInicial").AddComponent<preInicial>();
		ECPNManager e = new GameObject("ECPNManager").AddComponent<ECPNManager>();
		Motor.Frame();
		return e;
	}
}
