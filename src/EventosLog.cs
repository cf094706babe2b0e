using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's events, kept in eventLog.dat beside playerInfo.dat, a line an event.
/// </summary>
public class EventosLog : MonoBehaviour {

	public List<string> eventos = new List<string>();

	public void salvarLog()
	{
		File.WriteAllLines(Application.persistentDataPath + "/eventLog.dat", eventos);
	}

	/// <summary>
	/// Without the file the events stay as they are.
	/// </summary>
	public void carregarLog()
	{
		if(File.Exists(Application.persistentDataPath + "/eventLog.dat"))
		{
			eventos = new List<string>(File.ReadAllLines(Application.persistentDataPath + "/eventLog.dat"));
		}
	}
}
