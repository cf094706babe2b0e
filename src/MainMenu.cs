/*
 * Main menu handlers: Start shows the students button only when the Lua variable Papel is true.
 * The buttons start a new game, load a saved one through the static load flag that GameControl
 * reads, quit, or show the self panel and hide the students table.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public static bool load;
	public GameObject BotaoAlunos;
	public GameObject TabelaDeAlunos;
	public Text TextoDeAlunos;
	public GameObject self;
	public string email;
	bool papel;
	public string[] items; 

	void Start()
	{
		email = DialogueLua.GetVariable("Email").AsString;
		papel = DialogueLua.GetVariable("Papel").AsBool;

		if(papel)
		{
			BotaoAlunos.SetActive(true);
		}
		if(!papel)
		{
			BotaoAlunos.SetActive(false);
		}

	}
	void Update()
	{
	}

	public void NovoJogo()
	{
		load = false;
		SceneManager.LoadScene("CharacterSelection Aleph");
	}

	public void CarregarJogo()
	{
		load = true; 
		SceneManager.LoadScene("Jogo");
	}

	public void SairJogo()
	{
		Application.Quit();
	}

	public void ActiveSelf()
	{
		self.SetActive(true);
		
		if(TabelaDeAlunos.activeSelf)
			TabelaDeAlunos.SetActive(false);
		
	}
}
