using UnityEngine;

public class TrocarSalaESalvarPosicao : MonoBehaviour {

	/// <summary>
	/// The element of the room being entered; GetSetElemento.Awake reads it.
	/// </summary>
	public static string nome;
}
