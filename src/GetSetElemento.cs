/*
 * Copies the static TrocarSalaESalvarPosicao.nome into the Lua variable Elemento when the object
 * wakes.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class GetSetElemento : MonoBehaviour {

	private string nome;
	private string lua;

	void Awake () 
	{
		nome = TrocarSalaESalvarPosicao.nome;

		DialogueLua.SetVariable("Elemento", nome);

		lua = DialogueLua.GetVariable("Elemento").AsString;
	}
	void Start () 
	{
	}
		
	void Update () 
	{
	}
}
