// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts, the example and the tests call, behaving as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Component
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the whole coroutine at once and ignores what it yields, such as WaitForSeconds;
		/// Unity resumes a coroutine across frames and honours each wait.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
			}
		}
	}

	public class GameObject
	{
		internal static List<GameObject> scene = new List<GameObject>();
		List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// If no component has the method, nothing happens here; by default Unity logs an error
		/// when a message has no receiver.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				if (method != null)
					method.Invoke(component, null);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return scene.FirstOrDefault(o => o.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Transform
	{
		public Vector3 position;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return ints.GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Application
	{
		public static event Action quitting;
		/// <summary>
		/// This gives the working directory, so saves land beside the process; Unity gives a folder
		/// of its own for each application.
		/// </summary>
		public static string persistentDataPath { get { return Environment.CurrentDirectory; } }

		public static void Quit()
		{
			quitting?.Invoke();
		}
	}

	public static class JsonUtility
	{
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}

	public class WaitForSeconds
	{
		public WaitForSeconds(float seconds)
		{
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	// A failed post does not throw, as with the engine's WWW.
	public class WWW
	{
		public WWW(string url, WWWForm form)
		{
			try
			{
				new HttpClient().PostAsync(url, new FormUrlEncodedContent(form.fields)).Wait();
			}
			catch (Exception)
			{
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static Scene active;

		public static void LoadScene(string sceneName)
		{
			// Objects are dropped and the name changes at once, while Unity finishes a scene load
			// on the next frame.
			GameObject.scene.Clear();
			active.name = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return active;
		}
	}
}
