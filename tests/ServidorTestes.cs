/*
 * Exercises the game's server-facing flows by driving the running game through the Base helpers
 * and checking the in-memory server object. Each test boots or opens the title screen, then sets
 * Est fields or clicks buttons, and advances time through Motor. It then checks three places: Est
 * fields, the records the server object keeps (jogadores, codigos, url, chave), and the files read
 * back through Arquivo. Covered flows are discount-table loading, sync with retry, Facebook
 * sign-in, discount codes and the ranking click.
 */
using System;
using SimpleJSON;
using UnityEngine;
using Xunit;

// What talks to the game's server stand-in: the discount table, sync, sign-in, code, ranking.
public class ServidorTestes : Base {
	[Fact]
	public void TabelaDeDescontosBuscadaSemDataOuComDataVelha() {
		Boot();
		// The first boot is expected to leave pontos5 at 1000, while the boots below expect the
		// table from the server object (500, 2000, 4000).
		Assert.Equal(1000, Est.pontos5);
		Motor.Zera();
		// A stored date four hours in the past, written as tick text, is the old-date case the
		// next boot must react to by loading the table.
		PlayerPrefs.SetString("dateDesconto", DateTime.Now.AddHours(-4).Ticks.ToString());
		Boot();
		Assert.Equal(new[] { 500, 2000, 4000 }, new[] { Est.pontos5, Est.pontos10, Est.pontos15 });
		// Besides the three thresholds, the boot is expected to copy the endpoint path and the key
		// from the server object into Est.
		Assert.Equal(servidor.url + "/desconto10.php", Est.pathDesconto10);
		Assert.Equal(servidor.chave, Est.keyDesconto);
		Motor.Zera();
		// Clearing pontos5 after Motor.Zera checks that a later boot fills the value in again,
		// back to 500.
		Est.pontos5 = 0;
		Boot();
		Assert.Equal(500, Est.pontos5);
	}

	[Fact]
	public void SincronizaComNovoIdETentaDeNovoAposErro() {
		Boot();
		Est.d_pontos = 77;
		// This address is not the server object, so the first sync attempt is expected to fail and
		// leave d_id at 0.
		Est.pathObtelix = "http://127.0.0.1:1/lanrinex";
		Est.salvarDadosJson(true);
		Motor.Frame();
		// The path is restored only after one frame, so only a later retry can reach the server.
		Est.pathObtelix = servidor.url;
		Assert.Equal(0, Est.d_id);
		// 2.1 seconds of game time must be enough for the retry to run and assign an id.
		Motor.Roda(2.1f);
		Assert.True(Est.d_id > 0);
		Assert.Equal(77, servidor.jogadores.Find(j => j["id"].AsInt == Est.d_id)["pontos"].AsInt);
		Assert.Equal(Est.d_id, JSON.Parse(Arquivo("usuario.txt"))["id"].AsInt);
	}

	[Fact]
	public void FacebookGuardaContaSincronizaEBuscaAmigos() {
		// An existing player with Facebook id fb9 is the friend expected in amigos.txt, while the
		// player's own fb1 must stay out of it.
		servidor.jogadores.Add(JSON.Parse("{\"id\":900,\"idFacebook\":\"fb9\",\"nome\":\"Bia\"}"));
		Boot();
		Titulo();
		FB.conta = new FBConta { id = "fb1", token = "tk1", first_name = "Ana", last_name = "Lima", email = "ana@x.example" };
		Clica("faceBt");
		Motor.Roda(0.1f);
		Assert.Equal("fb1", Est.d_idFacebook);
		Assert.Equal("Ana Lima", Est.d_nome);
		Assert.Equal("ana@x.example", Est.d_email);
		Assert.True(Est.d_id > 0);
		Assert.Equal("fb1", servidor.jogadores.Find(j => j["id"].AsInt == Est.d_id)["idFacebook"].Value);
		Assert.Null(GameObject.Find("faceBt"));
		Assert.Contains("fb9", Arquivo("amigos.txt"));
		Assert.DoesNotContain("fb1", Arquivo("amigos.txt"));
	}

	[Fact]
	public void FacebookSemContaLimpaOIdESincroniza() {
		Boot();
		Titulo();
		// A stale id and Facebook id with no FB.conta set: the click must clear idFacebook, sync
		// to a new id other than 950, and keep faceBt.
		Est.d_id = 950;
		Est.d_idFacebook = "fbvelho";
		Clica("faceBt");
		Motor.Roda(0.1f);
		Assert.Equal("", Est.d_idFacebook);
		Assert.True(Est.d_id > 0 && Est.d_id != 950);
		Assert.NotNull(GameObject.Find("faceBt"));
	}

	[Fact]
	public void DescontoMostraFaixasBuscaCodigoEGuarda() {
		Boot(true);
		Titulo();
		Est.d_pontos = 2500;
		int antes = servidor.codigos;
		Clica("descontoBt");
		// The screen moves in and shows "carregando" at once; the code only arrives after the next
		// frame.
		Assert.Equal(-8.5f, GameObject.Find("descontoScreen").transform.position.z);
		Assert.Equal("carregando", C<tk2dUITextInput>("TextInput").Text);
		Motor.Frame();
		Assert.Equal("500 = 5%", C<tk2dTextMesh>("descont1").text);
		Assert.Equal(Color.green, C<tk2dTextMesh>("descont2").color);
		Assert.Equal(Color.white, C<tk2dSprite>("ok1").color);
		Assert.NotEqual(Color.white, C<tk2dSprite>("ok2").color);
		string codigo = C<tk2dUITextInput>("TextInput").Text;
		// The server object builds codes as "BA10-" plus its counter, so one request yields antes
		// + 1.
		Assert.Equal("BA10-" + (antes + 1), codigo);
		Assert.Contains(codigo, Arquivo("usuario.txt"));
		// Emptying the field and clicking again must restore the saved code without asking the
		// server, so codigos stays at antes + 1 while d_clickdesconto counts both clicks.
		C<tk2dUITextInput>("TextInput").Text = "";
		Clica("descontoBt");
		Motor.Frame();
		Assert.Equal(codigo, C<tk2dUITextInput>("TextInput").Text);
		Assert.Equal(antes + 1, servidor.codigos);
		Assert.Equal(2, Est.d_clickdesconto);
	}

	[Fact]
	public void DescontoAbaixoDaFaixaOuChaveErradaMostraTenteDeNovo() {
		Boot(true);
		Titulo();
		// 100 points fall below the lowest tier of 500.
		Est.d_pontos = 100;
		Clica("descontoBt");
		Motor.Frame();
		Assert.Equal("tente denovo", C<tk2dUITextInput>("TextInput").Text);
		Est.d_pontos = 2500;
		Est.keyDesconto = "errada";
		Clica("descontoBt");
		Motor.Frame();
		Assert.Equal("tente denovo", C<tk2dUITextInput>("TextInput").Text);
	}

	[Fact]
	public void RankingContaCliqueEscreveInstrucaoEAbreOPortal() {
		Boot();
		Titulo();
		// The minute is sampled before and after the click so a minute rollover during the click
		// still passes.
		int antes = DateTime.Now.Minute;
		Clica("rankBt");
		int depois = DateTime.Now.Minute;
		Assert.Equal(1, Est.d_clickranking);
		Assert.Contains("\"clickranking\":\"1\"", Arquivo("usuario.txt"));
		JSONNode i = JSON.Parse(Arquivo("instrucao.txt"));
		Assert.Equal(1, i["idJogo"].AsInt);
		Assert.Equal(0, i["idAcao"].AsInt);
		Assert.Contains(i["minuto"].AsInt, new[] { antes, depois });
		Assert.Equal("market://details?id=com.example.gameportal", Application.urls[0]);
	}
}
