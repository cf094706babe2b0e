// Stand-in for the Pixel Crushers Dialogue System's Lua variables, which no registry serves: only
// the members that the game's scripts call, with a dictionary holding the variables.
using System;
using System.Collections.Generic;

namespace PixelCrushers.DialogueSystem
{
	public static class DialogueLua
	{
		static Dictionary<string, object> variables = new Dictionary<string, object>();

		public static void SetVariable(string variable, object value)
		{
			variables[variable] = value;
		}

		public static Lua.Result GetVariable(string variable)
		{
			return new Lua.Result(variables.GetValueOrDefault(variable));
		}
	}

	public static class Lua
	{
		public struct Result
		{
			object value;

			public Result(object value)
			{
				this.value = value;
			}

			public int AsInt { get { return value == null ? 0 : Convert.ToInt32(value); } }
			public bool AsBool { get { return value is bool b && b; } }
			public string AsString { get { return value == null ? "" : value.ToString(); } }
		}
	}
}

// GameControl.cs imports this namespace and uses nothing in it; across assemblies a namespace
// exists only through a type, so it holds this empty one.
namespace PixelCrushers.DialogueSystem.Wrappers
{
	static class Empty
	{
	}
}
