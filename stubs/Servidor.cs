// Stand-in for the game's server (a plain stand-in, not the real one): an HttpListener on 127.0.0.1
// at a free port, under /lanrinex/, keeping everything in memory. server.php stores a player's
// record (a new id for id 0) and answers the stored record; amigos.php answers the other stored
// players who signed in; descontos.txt is the discount table, its addresses on this server; each
// of those answers a new code for its tier when the key is right, else an empty body.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using SimpleJSON;

public class Servidor {
	public readonly string url;
	public readonly string chave = Guid.NewGuid().ToString("N");
	public List<JSONNode> jogadores = new List<JSONNode>();
	public int codigos;
	HttpListener http = new HttpListener();

	public Servidor() {
		TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
		livre.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)livre.LocalEndpoint).Port + "/lanrinex";
		livre.Stop();
		http.Prefixes.Add(url + "/");
		http.Start();
		new Thread(Escuta) { IsBackground = true }.Start();
	}

	void Escuta() {
		while(true) {
			HttpListenerContext c = http.GetContext();
			string resposta;
			lock(this) resposta = Responde(c.Request.Url.AbsolutePath.Substring("/lanrinex/".Length),
				HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd()));
			if(resposta == null) c.Response.StatusCode = 404;
			byte[] b = Encoding.UTF8.GetBytes(resposta ?? "");
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}
	}

	string Responde(string pagina, NameValueCollection form) {
		switch(pagina) {
			case "server.php":
				JSONNode dados = JSON.Parse(form["data"]);
				if(dados["id"].AsInt == 0) dados["id"].AsInt = jogadores.Select(j => j["id"].AsInt).DefaultIfEmpty(0).Max() + 1;
				jogadores.RemoveAll(j => j["id"].AsInt == dados["id"].AsInt);
				jogadores.Add(dados);
				return dados.ToString();
			case "amigos.php":
				return "[" + string.Join(",", jogadores.Where(j => j["idFacebook"].Value.Length > 0 && j["idFacebook"].Value != form["id"])) + "]";
			case "descontos.txt":
				return "{\"5desconto\":\"" + url + "/desconto5.php\",\"10desconto\":\"" + url + "/desconto10.php\",\"15desconto\":\""
					+ url + "/desconto15.php\",\"5pontos\":500,\"10pontos\":2000,\"15pontos\":4000,\"key\":\"" + chave + "\"}";
			case "desconto5.php":
			case "desconto10.php":
			case "desconto15.php":
				return form["key"] == chave ? "BA" + pagina.Substring(8, pagina.Length - 12) + "-" + (++codigos) : "";
		}
		return null;
	}
}
