/*
 * Saves and restores game progress as JSON, moves dialogue state in and out of Dialogue System Lua
 * variables, and posts the player's score to a web endpoint. Awake looks up the tagged group
 * objects. Start either restores a saved game, when the main menu set MainMenu.load, or picks the
 * player character from the scene. Save copies the Lua variables, the static Score values, the
 * selected character and the player's position into a PlayerData and writes it to playerInfo.dat
 * under Application.persistentDataPath; Load reads the same file and pushes each value back. Both
 * use eventLog, which Start assigns before it can call Load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.Wrappers;
using System.Xml.Serialization;
using System.Xml.XPath;
using System;
using System.IO;

public class GameControl : MonoBehaviour {
	public static GameControl control;
	/// <summary>
	/// The player character: set to the last object tagged Personagens that FindGameObjectsWithTag
	/// returns, in Start or in Load.
	/// </summary>
	public GameObject jogador;
	public GameObject gases;
	public GameObject semimetais;
	public GameObject ametais;
	public GameObject submetais_01;
	public GameObject submetais_02;
	public GameObject submetais_03;
	public GameObject submetais_04;
	public GameObject submetais_05;
	public GameObject submetais_06;
	public GameObject submetais_07;
	/// <summary>
	/// Staging copy of the player's position: Save fills it from jogador before writing, and Load
	/// fills it from the file before moving jogador.
	/// </summary>
	public Vector3 posicaoDoJogador;

	private float posicaoX;
	private float posicaoY;
	private float posicaoZ;

	/// <summary>
	/// Cached copies of Lua variables; Save and Load route each value through these fields on its
	/// way between DialogueLua and PlayerData.
	/// </summary>
	private int dialogoContador;
	private string textoElemento;
	private bool metaisDeTransicao;
	private bool metaisAlcalinos;
	private bool metaisAlcalinosTerrosos;
	private bool metaisRepresentativos;
	private bool elementosAmetais;
	private bool lantanideos;
	private bool semiMetais;
	private bool gasez;
	public bool pickerPause;
	public Vector3[] posicoesTabela = new Vector3 [10];

	private GameObject[] characterList;
	private int selecionado;
	private EventosLog eventLog;
	private int i;
	SalvarScoreServidor salvar = new SalvarScoreServidor();

	/// <summary>
	/// Runs before Start, so the group references exist before any Load; FindGameObjectWithTag
	/// returns null when no active object has the tag.
	/// </summary>
	void Awake()
	{
		gases = GameObject.FindGameObjectWithTag("Gases");
		semimetais = GameObject.FindGameObjectWithTag("Semi Metais");
		ametais = GameObject.FindGameObjectWithTag("Ametais");
		submetais_01 = GameObject.FindGameObjectWithTag("SubFamily1");
		submetais_02 = GameObject.FindGameObjectWithTag("SubFamily2");
		submetais_03 = GameObject.FindGameObjectWithTag("SubFamily3");
		submetais_04 = GameObject.FindGameObjectWithTag("SubFamily4");
		submetais_05 = GameObject.FindGameObjectWithTag("SubFamily5");
		submetais_06 = GameObject.FindGameObjectWithTag("SubFamily6");
		submetais_07 = GameObject.FindGameObjectWithTag("SubFamily7");
	}
	
	void Start () {
		// Must come before Load, which calls eventLog.carregarLog.
		eventLog = GameObject.FindGameObjectWithTag("EventLog").GetComponent<EventosLog>();
		DialogueLua.SetVariable("NomeDoJogador", FuncoesBasicas.NomeDoJogador);
		
		if(MainMenu.load)
		{
			Load();
			// Clearing the flag here also makes the !MainMenu.load check below pass, so the
			// character search runs again after a load.
			MainMenu.load = false;
			
			// The score sent is read from the Lua variable Score, not from the static Score.score
			// that Load restored.
			int PlayerScore = DialogueLua.GetVariable("Score").AsInt;
			float tempo = Score.time;
			// Calcula os minutos
			int minutosContagem = Mathf.FloorToInt(tempo/60);
			// Calcula os segundos
			int segundosContagem = Mathf.FloorToInt(tempo - (minutosContagem*60));
			// Formata os textos
			string textoTempo;
			// For tempo = 125.7 seconds, minutes = 2 and seconds = floor(5.7) = 5, giving "2:05";
			// {1:00} pads the seconds to two digits.
			textoTempo = string.Format ("{0:0}:{1:00}", minutosContagem,segundosContagem);
			string objetivo = DialogueLua.GetVariable("Objetivo").AsString;
			// Runs as a coroutine so the request does not block Start; the Email Lua variable is
			// sent as the id.
			StartCoroutine(SaveScore(DialogueLua.GetVariable("Email").AsString, PlayerScore, textoTempo, objetivo));
		}
		
		if(!MainMenu.load)
		{
			// With several objects tagged Personagens, jogador ends as the last one in the array;
			// with none, it keeps its inspector value.
			characterList = GameObject.FindGameObjectsWithTag("Personagens");
			foreach (GameObject child in characterList)
			{
				jogador = child;
			}
		}
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// Writes the event log first, then snapshots state; jogador must be set, because its position
	/// is read below.
	/// </summary>
	public void Save()
	{
		eventLog.salvarLog();
		
		PlayerData data = new PlayerData();

		dialogoContador = DialogueLua.GetVariable("Contador").AsInt;
		data.dialogoContador = dialogoContador;

		textoElemento = DialogueLua.GetVariable("Elemento").AsString;
		data.textoElemento = textoElemento;

		metaisDeTransicao = DialogueLua.GetVariable("Metais de Transicao").AsBool;
		data.metaisDeTransicao = metaisDeTransicao;

		metaisAlcalinos = DialogueLua.GetVariable("Metais Alcalinos").AsBool;
		data.metaisAlcalinos = metaisAlcalinos;

		metaisAlcalinosTerrosos = DialogueLua.GetVariable("Metais Alcalinos Terrosos").AsBool;
		data.metaisAlcalinosTerrosos = metaisAlcalinosTerrosos;

		metaisRepresentativos = DialogueLua.GetVariable("Metais Representativos").AsBool;
		data.metaisRepresentativos = metaisRepresentativos;

		elementosAmetais = DialogueLua.GetVariable("Ametais").AsBool;
		data.ametais = elementosAmetais;

		lantanideos = DialogueLua.GetVariable("Lantanideos").AsBool;
		data.lantanideos = lantanideos;

		semiMetais = DialogueLua.GetVariable("Semi Metais").AsBool;
		data.semiMetais = semiMetais;

		gasez = DialogueLua.GetVariable("Gases").AsBool;
		data.gasez = gasez;

		pickerPause = DialogueLua.GetVariable("PickerPause").AsBool;
		data.pickerPause = pickerPause;

		data.objetivo = DialogueLua.GetVariable("Objetivo").AsString;

		data.time = Score.time;

		data.score = Score.score;

		// The selected character lives in PlayerPrefs, so it is read from there rather than from
		// Lua.
		selecionado = PlayerPrefs.GetInt("CharacterSelected");
		data.selecionado = selecionado;
		
		posicaoDoJogador = jogador.transform.position;
		
		posicaoX = posicaoDoJogador.x;
		data.posicaoX = posicaoX;
		
		posicaoY = posicaoDoJogador.y;
		data.posicaoY = posicaoY;
		
		posicaoZ = posicaoDoJogador.z;
		data.posicaoZ = posicaoZ;
		
		// Overwrites any previous save; JsonUtility serialises the public fields of PlayerData.
		File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(data));
	}
	
	/// <summary>
	/// If playerInfo.dat is missing, only the event log is reloaded and entroutexto is set; no
	/// other state changes.
	/// </summary>
	public void Load()
	{
		eventLog.carregarLog();
		FuncoesBasicas.entroutexto = 10;
		if(File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
		{
			PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));

			selecionado = data.selecionado;
			// Writes the saved choice back to PlayerPrefs before the character search, so code
			// reading CharacterSelected sees the loaded value.
			PlayerPrefs.SetInt("CharacterSelected", selecionado);

			characterList = GameObject.FindGameObjectsWithTag("Personagens");
			foreach (GameObject child in characterList)
			{
				jogador = child;
			}

			// The position is built field by field and applied to jogador only after the Lua
			// variables are restored.
			posicaoDoJogador.x = data.posicaoX;
			posicaoDoJogador.y = data.posicaoY;
			posicaoDoJogador.z = data.posicaoZ;


			dialogoContador = data.dialogoContador;
			DialogueLua.SetVariable("Contador", dialogoContador);


			textoElemento = data.textoElemento;
			DialogueLua.SetVariable("Elemento", textoElemento);

			metaisDeTransicao = data.metaisDeTransicao;
			DialogueLua.SetVariable("Metais de Transicao", metaisDeTransicao);

			metaisAlcalinos = data.metaisAlcalinos;
			DialogueLua.SetVariable("Metais Alcalinos", metaisAlcalinos);

			metaisAlcalinosTerrosos = data.metaisAlcalinosTerrosos;
			DialogueLua.SetVariable("Metais Alcalinos Terrosos", metaisAlcalinosTerrosos);

			metaisRepresentativos = data.metaisRepresentativos;
			DialogueLua.SetVariable("Metais Representativos", metaisRepresentativos);

			elementosAmetais = data.ametais;
			DialogueLua.SetVariable("Ametais", elementosAmetais);

			lantanideos = data.lantanideos;
			DialogueLua.SetVariable("Lantanideos", lantanideos);

			semiMetais = data.semiMetais;
			DialogueLua.SetVariable("Semi Metais", semiMetais);

			gasez = data.gasez;
			DialogueLua.SetVariable("Gases", gasez);

			pickerPause = data.pickerPause;
			DialogueLua.SetVariable("PickerPause", pickerPause);

			DialogueLua.SetVariable("Objetivo", data.objetivo);

			jogador.transform.position = posicaoDoJogador;

			// Restores the static timer and score that Save read from Score.
			Score.time = data.time;
			Score.score = data.score;
		}
	}
	
	IEnumerator LateStart(float waitTime)
	{ 
		yield return new WaitForSeconds(waitTime);

	}

	/// <summary>
	/// Posts id, score, tempo and objetivo as form fields to SetScore.php on the host named by the
	/// SERVIDOR_SCORE environment variable, or on a built-in default when it is unset, then yields
	/// until the request completes.
	/// </summary>
	IEnumerator SaveScore(string id, int score, string tempo, string objetivo)
	{
		string ScoreUserURL = (Environment.GetEnvironmentVariable("SERVIDOR_SCORE") ?? "http://203.0.113.10") + "/jogodatabela/SetScore.php";
		WWWForm form = new WWWForm();
		
		form.AddField("id", id);
		form.AddField("score", score);
		form.AddField("tempo", tempo);
		form.AddField("objetivo", objetivo);

		
		WWW www = new WWW(ScoreUserURL, form);
		yield return www;
	}
	
	
}

/// <summary>
/// JSON save record; field names are the JSON keys, so renaming one makes older save files load
/// that field as its default value.
/// </summary>
[System.Serializable]
class PlayerData
{
	public int dialogoContador;
	public int score;
	public string textoElemento;
	public string objetivo;

	public bool metaisDeTransicao;
	public bool metaisAlcalinos;
	public bool metaisAlcalinosTerrosos;
	public bool metaisRepresentativos;
	public bool ametais;
	public bool lantanideos;
	public bool semiMetais;
	public bool gasez;
	public bool pickerPause;

	public float time;

	public float posicaoX;
	public float posicaoY;
	public float posicaoZ;

	public int selecionado;

	public float posicaoX_gases;
	public float posicaoY_gases;
	public float posicaoZ_gases;

	public float posicaoX_semimetais;
	public float posicaoY_semimetais;
	public float posicaoZ_semimetais;

	public float posicaoX_ametais;
	public float posicaoY_ametais;
	public float posicaoZ_ametais;

	public float posicaoX_metais1;
	public float posicaoY_metais1;
	public float posicaoZ_metais1;

	public float posicaoX_metais2;
	public float posicaoY_metais2;
	public float posicaoZ_metais2;

	public float posicaoX_metais3;
	public float posicaoY_metais3;
	public float posicaoZ_metais3;

	public float posicaoX_metais4;
	public float posicaoY_metais4;
	public float posicaoZ_metais4;

	public float posicaoX_metais5;
	public float posicaoY_metais5;
	public float posicaoZ_metais5;

	public float posicaoX_metais6;
	public float posicaoY_metais6;
	public float posicaoZ_metais6;

	public float posicaoX_metais7;
	public float posicaoY_metais7;
	public float posicaoZ_metais7;
}
