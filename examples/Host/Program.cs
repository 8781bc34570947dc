// The host: does the engine's part. Registers the scenes, loads the start scene (or the test scene
// named by the first argument), then reads commands, one a line, from standard input until its end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string start = args.Length > 0 ? args[0] : Scenes.StartScene;
		if (start != Scenes.StartScene && !Scenes.TestScenes.Contains(start))
		{
			Console.WriteLine("unknown start scene " + start + "; one of: " + string.Join(", ", Scenes.TestScenes));
			return 2;
		}

		Engine.Reset();
		Scenes.Register();
		StageScenes.Register();   // Stage1, Stage2 (StageScenes.cs)

		Engine.Load(Scenes.All[start]);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			try
			{
				Execute(parts[0], arg);
			}
			catch (Exception e)
			{
				Console.WriteLine("error in '" + line + "': " + e);
			}
		}
		return 0;
	}

	static void Execute(string command, string arg)
	{
		switch (command)
		{
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) { Console.WriteLine("wait needs seconds, e.g. wait 2.5"); return; }
				Engine.Run(seconds);
				break;
			case "click":
				GameObject target = Live().FirstOrDefault(go => go.name == arg);
				if (target == null) { Console.WriteLine("no active object named " + arg); return; }
				target.SendMessage("OnClick");
				Engine.Frame();
				break;
			case "hold":
			case "release":
				Input.SetMouseButton(0, command == "hold");
				Engine.Frame();
				break;
			case "key":
				if (!Enum.TryParse(arg, out KeyCode key)) { Console.WriteLine("unknown key " + arg); return; }
				Input.PressKey(key);
				Engine.Frame();
				Engine.Frame();
				break;
			case "touch":
				Touch(arg);
				break;
			case "land":
			case "leave":
				MainCharacterController hero = Character();
				if (hero == null) return;
				hero.SendMessage(command == "land" ? "OnCollisionEnter" : "OnCollisionExit", new Collision());
				Engine.Frame();
				break;
			default:
				Console.WriteLine("unknown command " + command + " (wait S, click NAME, hold, release, key CODE, touch NAME, land, leave)");
				break;
		}
	}

	/// <summary>The character touches the nearest active object whose name starts with PREFIX.</summary>
	static void Touch(string prefix)
	{
		MainCharacterController hero = Character();
		if (hero == null) return;
		Vector3 from = hero.transform.position;
		GameObject target = Live()
			.Where(go => go.name.StartsWith(prefix, StringComparison.Ordinal) && !Within(go.transform, hero.transform))
			.OrderBy(go => Vector3.Distance(go.transform.position, from))
			.FirstOrDefault();
		if (target == null) { Console.WriteLine("no active object named " + prefix + "..."); return; }

		Collider own = target.GetComponent<Collider>() ?? target.GetComponentInChildren<Collider>();
		if (own != null && !own.isTrigger)
		{
			Collision contact = new Collision { collider = hero.GetComponent<Collider>() };
			target.SendMessage("OnCollisionEnter", contact, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
			target.SendMessage("OnCollisionExit", contact, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Collider heroCollider = hero.GetComponent<Collider>();
			target.SendMessage("OnTriggerEnter", heroCollider, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
			target.SendMessage("OnTriggerExit", heroCollider, SendMessageOptions.DontRequireReceiver);
		}
		Engine.Frame();
	}

	static MainCharacterController Character()
	{
		var hero = (MainCharacterController)UnityEngine.Object.FindObjectOfType(typeof(MainCharacterController));
		if (hero == null) Console.WriteLine("no character in the scene");
		return hero;
	}

	/// <summary>Every object that is active, itself and all its parents.</summary>
	static IEnumerable<GameObject> Live()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.activeInHierarchy);
	}

	static bool Within(Transform t, Transform root)
	{
		for (; t != null; t = t.parent) if (t == root) return true;
		return false;
	}
}
