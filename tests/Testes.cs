/*
 * xUnit tests that drive the game's scripts through the engine imitation: each test builds objects
 * by hand, sends Awake and Start by name as the engine would, and checks Lua variables, statics
 * and saved files. xUnit makes a new instance for every test, so the constructor resets the files,
 * the load flag and the scene each time, since all that state is static. Menu and Jogo build a
 * menu and a game scene. Estado fills every saved value from one number, so a reload can be
 * checked against values derived from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Testes
{
	/// <summary>
	/// Lua flags that Estado sets together; the reload test expects each one back as true after
	/// Save and CarregarJogo.
	/// </summary>
	static readonly string[] variaveis = { "Metais de Transicao", "Metais Alcalinos", "Metais Alcalinos Terrosos", "Metais Representativos", "Ametais", "Lantanideos", "Semi Metais", "Gases", "PickerPause" };

	public Testes()
	{
		// Nothing listens on this port, so a score post fails here and never leaves the machine.
		Environment.SetEnvironmentVariable("SERVIDOR_SCORE", "http://127.0.0.1:9");
		// File.Delete does not throw when the file is missing, and without this step a save left
		// by an earlier test would be loaded.
		File.Delete("playerInfo.dat");
		File.Delete("eventLog.dat");
		// A test may leave load true, and LoadScene also empties the object list, so tag lookups
		// find only this test's objects.
		MainMenu.load = false;
		SceneManager.LoadScene("Menu");
	}

	/// <summary>
	/// Papel is set before Start is sent. A true Papel starts with the button hidden and a false
	/// one starts with it shown, the opposite of what the test expects, so a pass proves that Start
	/// changed it.
	/// </summary>
	static MainMenu Menu(bool papel)
	{
		DialogueLua.SetVariable("Papel", papel);
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		menu.BotaoAlunos = new GameObject("BotaoAlunos");
		menu.BotaoAlunos.SetActive(!papel);
		menu.TabelaDeAlunos = new GameObject("TabelaDeAlunos");
		menu.self = menu.gameObject;
		menu.gameObject.SendMessage("Start");
		return menu;
	}

	/// <summary>
	/// The tagged log and character are made before the controller, so they already exist when its
	/// Awake and Start run, and Awake is sent before Start, as in Unity.
	/// </summary>
	static GameControl Jogo()
	{
		new GameObject("EventLog") { tag = "EventLog" }.AddComponent<EventosLog>();
		new GameObject("Personagem") { tag = "Personagens" };
		GameControl controle = new GameObject("GameControl").AddComponent<GameControl>();
		controle.gameObject.SendMessage("Awake");
		controle.gameObject.SendMessage("Start");
		return controle;
	}

	/// <summary>
	/// Looks the log up by tag, so after a scene load it reaches the EventLog that the latest Jogo
	/// call made.
	/// </summary>
	static List<string> Eventos()
	{
		return GameObject.FindGameObjectWithTag("EventLog").GetComponent<EventosLog>().eventos;
	}

	/// <summary>
	/// Derives every saved value from n so a reload can be told apart. For n = 7 this gives
	/// Contador 7, time 7.5, score 8 and CharacterSelected 9, and Estado(false, 0, "") then
	/// overwrites all of them with other values.
	/// </summary>
	static void Estado(bool familias, int n, string texto)
	{
		foreach (string variavel in variaveis)
			DialogueLua.SetVariable(variavel, familias);
		DialogueLua.SetVariable("Contador", n);
		DialogueLua.SetVariable("Elemento", texto);
		DialogueLua.SetVariable("Objetivo", texto);
		Score.time = n + 0.5f;
		Score.score = n + 1;
		PlayerPrefs.SetInt("CharacterSelected", n + 2);
	}

	[Fact]
	public void StartDoMenuMostraOBotaoDeAlunosSoAoProfessor()
	{
		Assert.True(Menu(true).BotaoAlunos.activeSelf);
		Assert.False(Menu(false).BotaoAlunos.activeSelf);
	}

	/// <summary>
	/// Presses each button in turn: NovoJogo must clear load and open character selection,
	/// CarregarJogo must set it and open Jogo, SairJogo must raise quitting, and ActiveSelf must
	/// show self again and hide the student table.
	/// </summary>
	[Fact]
	public void BotoesDoMenu()
	{
		MainMenu menu = Menu(false);
		// Set first, so the check after NovoJogo proves that it cleared the flag rather than
		// finding the false value left by the constructor.
		MainMenu.load = true;
		menu.gameObject.SendMessage("NovoJogo");
		Assert.False(MainMenu.load);
		Assert.Equal("CharacterSelection Aleph", SceneManager.GetActiveScene().name);

		menu.gameObject.SendMessage("CarregarJogo");
		Assert.True(MainMenu.load);
		Assert.Equal("Jogo", SceneManager.GetActiveScene().name);

		bool saiu = false;
		Action sair = () => saiu = true;
		Application.quitting += sair;
		menu.gameObject.SendMessage("SairJogo");
		// The event is static, so the handler is removed here to keep it from outliving this test.
		Application.quitting -= sair;
		Assert.True(saiu);

		// Hidden first, so the check proves that ActiveSelf turned it back on.
		menu.self.SetActive(false);
		menu.gameObject.SendMessage("ActiveSelf");
		Assert.True(menu.self.activeSelf);
		Assert.False(menu.TabelaDeAlunos.activeSelf);
	}

	/// <summary>
	/// Each family object is tagged with its own name, and the array order matches the fields, so
	/// the element-wise reference comparison checks that Awake alone found each field's object by
	/// its tag.
	/// </summary>
	[Fact]
	public void AwakeAchaAsFamiliasPelasTags()
	{
		string[] tags = { "Gases", "Semi Metais", "Ametais", "SubFamily1", "SubFamily2", "SubFamily3", "SubFamily4", "SubFamily5", "SubFamily6", "SubFamily7" };
		GameObject[] familias = Array.ConvertAll(tags, tag => new GameObject(tag) { tag = tag });
		GameControl controle = new GameObject("GameControl").AddComponent<GameControl>();
		controle.gameObject.SendMessage("Awake");
		Assert.Equal(familias, new[] { controle.gases, controle.semimetais, controle.ametais, controle.submetais_01, controle.submetais_02, controle.submetais_03, controle.submetais_04, controle.submetais_05, controle.submetais_06, controle.submetais_07 });
	}

	/// <summary>
	/// The name is set before Jogo, whose start must copy it into Lua, and the single Personagens
	/// object must become the player.
	/// </summary>
	[Fact]
	public void NovoJogoPoeONomeNaLuaEEscolheOPersonagem()
	{
		FuncoesBasicas.NomeDoJogador = "Ana";
		GameControl controle = Jogo();
		Assert.Equal("Ana", DialogueLua.GetVariable("NomeDoJogador").AsString);
		Assert.Same(GameObject.FindGameObjectWithTag("Personagens"), controle.jogador);
	}

	/// <summary>
	/// Saves a known state, overwrites everything in memory, then goes through the menu and a fresh
	/// Jogo, so each value can only come back from the files; load must end false once the game has
	/// loaded.
	/// </summary>
	[Fact]
	public void CarregarJogoRestauraOQueSaveGuardou()
	{
		GameControl controle = Jogo();
		Estado(true, 7, "Ferro");
		controle.jogador.transform.position = new Vector3(1, 2, 3);
		Eventos().Add("Entrou na sala Ferro");
		controle.Save();
		Estado(false, 0, "");

		// CarregarJogo loads the Jogo scene, which empties the object list, so the next Jogo
		// builds a new controller and a new event log.
		Menu(false).gameObject.SendMessage("CarregarJogo");
		controle = Jogo();
		foreach (string variavel in variaveis)
			Assert.True(DialogueLua.GetVariable(variavel).AsBool, variavel);
		Assert.Equal(7, DialogueLua.GetVariable("Contador").AsInt);
		Assert.Equal("Ferro", DialogueLua.GetVariable("Elemento").AsString);
		Assert.Equal("Ferro", DialogueLua.GetVariable("Objetivo").AsString);
		Assert.Equal(7.5f, Score.time);
		Assert.Equal(8, Score.score);
		Assert.Equal(9, PlayerPrefs.GetInt("CharacterSelected"));
		Assert.Equal(new Vector3(1, 2, 3), controle.jogador.transform.position);
		Assert.Equal(new[] { "Entrou na sala Ferro" }, Eventos());
		Assert.False(MainMenu.load);
	}

	/// <summary>
	/// With only eventLog.dat left, Load must keep every value set after the save, position
	/// included, but still refill the cleared event list.
	/// </summary>
	[Fact]
	public void LoadSemSaveMantemOEstadoMasCarregaOsEventos()
	{
		GameControl controle = Jogo();
		Eventos().Add("Entrou na sala Ferro");
		controle.Save();
		File.Delete("playerInfo.dat");
		Estado(true, 7, "Ferro");
		controle.jogador.transform.position = new Vector3(1, 2, 3);
		Eventos().Clear();

		controle.Load();
		Assert.True(DialogueLua.GetVariable("Gases").AsBool);
		Assert.Equal(7, DialogueLua.GetVariable("Contador").AsInt);
		Assert.Equal(8, Score.score);
		Assert.Equal(new Vector3(1, 2, 3), controle.jogador.transform.position);
		Assert.Equal(new[] { "Entrou na sala Ferro" }, Eventos());
	}

	/// <summary>
	/// Binding port 0 picks a free port, which is released and then listened on, and SERVIDOR_SCORE
	/// points the game at it so the score post reaches this test.
	/// </summary>
	[Fact]
	public async Task CarregarJogoEnviaOScoreAoServidor()
	{
		TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
		livre.Start();
		string endereco = "http://127.0.0.1:" + ((IPEndPoint)livre.LocalEndpoint).Port;
		livre.Stop();
		HttpListener servidor = new HttpListener();
		servidor.Prefixes.Add(endereco + "/");
		servidor.Start();
		Environment.SetEnvironmentVariable("SERVIDOR_SCORE", endereco);
		// GetContext blocks, so it waits on another task while the game posts from this thread.
		Task<string> recebido = Task.Run(() =>
		{
			HttpListenerContext contexto = servidor.GetContext();
			string pedido = contexto.Request.HttpMethod + " " + contexto.Request.Url.AbsolutePath + "?" + new StreamReader(contexto.Request.InputStream).ReadToEnd();
			contexto.Response.Close();
			return pedido;
		});

		// 125 seconds must reach the form as tempo 2:05, encoded as 2%3A05, and the spaces in
		// Objetivo become +; the score field is expected from the Lua Score variable, here 40.
		Score.time = 125;
		DialogueLua.SetVariable("Score", 40);
		DialogueLua.SetVariable("Email", "ana");
		DialogueLua.SetVariable("Objetivo", "Achar o Ferro");
		Jogo().Save();
		Menu(false).gameObject.SendMessage("CarregarJogo");
		Jogo();
		// WaitAsync caps the wait at five seconds, so a post that never arrives fails the test
		// instead of hanging it.
		Assert.Equal("POST /jogodatabela/SetScore.php?id=ana&score=40&tempo=2%3A05&objetivo=Achar+o+Ferro", await recebido.WaitAsync(TimeSpan.FromSeconds(5)));
		servidor.Stop();
	}

	/// <summary>
	/// The room's element placed in TrocarSalaESalvarPosicao.nome must end up in the Lua Elemento
	/// variable once GetSetElemento gets Awake.
	/// </summary>
	[Fact]
	public void GetSetElementoPoeOElementoDaSalaNaLua()
	{
		TrocarSalaESalvarPosicao.nome = "Cobre";
		new GameObject("Sala").AddComponent<GetSetElemento>().gameObject.SendMessage("Awake");
		Assert.Equal("Cobre", DialogueLua.GetVariable("Elemento").AsString);
	}
}
