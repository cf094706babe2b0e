/*
 * Static player data that scene loads do not clear, since loads discard only objects.
 */
using UnityEngine;

public class FuncoesBasicas : MonoBehaviour {

	public static string NomeDoJogador;
	public static int entroutexto;
}
