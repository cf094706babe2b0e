// Stands in for the Unity engine's part: builds each scene's objects, sends Awake and Start, and
// presses the menu's button given. Arguments: the button (NovoJogo, CarregarJogo or SairJogo),
// the user's role (Papel: true or false), the player's name and the element of the room to enter.
using System;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

// The score server is the stand-in on this machine unless SERVIDOR_SCORE says otherwise.
if (Environment.GetEnvironmentVariable("SERVIDOR_SCORE") == null)
	Environment.SetEnvironmentVariable("SERVIDOR_SCORE", "http://127.0.0.1:8080");

// What the login leaves behind; the player's name stands as the user's e-mail.
DialogueLua.SetVariable("Papel", bool.Parse(args[1]));
DialogueLua.SetVariable("Email", args[2]);
FuncoesBasicas.NomeDoJogador = args[2];
TrocarSalaESalvarPosicao.nome = args[3];

GameObject objetoMenu = new GameObject("MainMenu");
MainMenu menu = objetoMenu.AddComponent<MainMenu>();
menu.BotaoAlunos = new GameObject("BotaoAlunos");
menu.TabelaDeAlunos = new GameObject("TabelaDeAlunos");
menu.self = objetoMenu;
objetoMenu.SendMessage("Start");
Console.WriteLine("Botão de alunos visível: " + menu.BotaoAlunos.activeSelf);

bool saiu = false;
Application.quitting += () => saiu = true;
objetoMenu.SendMessage(args[0]);
if (saiu)
{
	Console.WriteLine("O jogo foi fechado.");
	return;
}
Console.WriteLine("Cena carregada: " + SceneManager.GetActiveScene().name);

// The character selection scene is not part of this code; it leaves the choice and loads the game.
if (SceneManager.GetActiveScene().name == "CharacterSelection Aleph")
{
	PlayerPrefs.SetInt("CharacterSelected", 0);
	SceneManager.LoadScene("Jogo");
}

EventosLog log = new GameObject("EventLog") { tag = "EventLog" }.AddComponent<EventosLog>();
new GameObject("Personagem") { tag = "Personagens" };
foreach (string tag in new[] { "Gases", "Semi Metais", "Ametais", "SubFamily1", "SubFamily2", "SubFamily3", "SubFamily4", "SubFamily5", "SubFamily6", "SubFamily7" })
	new GameObject(tag) { tag = tag };
GameObject objetoControle = new GameObject("GameControl");
GameControl controle = objetoControle.AddComponent<GameControl>();
objetoControle.SendMessage("Awake");
objetoControle.SendMessage("Start");
Vector3 posicao = controle.jogador.transform.position;
Console.WriteLine("Posição do jogador: " + posicao.x + ", " + posicao.y + ", " + posicao.z);
Console.WriteLine("Contador: " + DialogueLua.GetVariable("Contador").AsInt + "; Score: " + Score.score);
Console.WriteLine("Eventos: " + string.Join("; ", log.eventos));

GameObject sala = new GameObject("Sala");
sala.AddComponent<GetSetElemento>();
sala.SendMessage("Awake");
Console.WriteLine("Elemento: " + DialogueLua.GetVariable("Elemento").AsString);

controle.jogador.transform.position = new Vector3(posicao.x + 1, posicao.y, posicao.z);
DialogueLua.SetVariable("Contador", DialogueLua.GetVariable("Contador").AsInt + 1);
log.eventos.Add("Entrou na sala " + args[3]);
controle.Save();
Console.WriteLine("Jogo salvo em " + Application.persistentDataPath + "/playerInfo.dat");

menu.TabelaDeAlunos.SetActive(true);
objetoMenu.SendMessage("ActiveSelf");
Console.WriteLine("Tabela de alunos visível: " + menu.TabelaDeAlunos.activeSelf);
