// The start: does the engine's part for the game's scenes, and no more. It creates the boot scene's persistent
// managers (those in the build), runs their lifecycle on the engine stand-in's frame tick, and, given a
// MonoBehaviour's name and inspector values, plays it as a test scene does: Start, then frames until its
// coroutines end. Run with src/ (the Unity project root) as working directory.
//   dotnet run --project host -- [--persistent=DIR] [--editor] [Manager.field=value...] [Script[+Component...] field=value...]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	// The boot scene's objects: the manager, then the components beside it
	private static readonly string[] BootScene = {
		"DatabaseManager", "LocalizationManager", "GameManager", "LevelManager", "AssetBundleManager",
		"SoundManager+AudioSource", "MusicManager+AudioSource", "RemoteConfigManager"
	};

	private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static int Main(string[] args)
	{
		foreach (string option in args.Where(a => a.StartsWith("--"))) {
			if (option.StartsWith("--persistent=")) {
				Application.persistentDataPath = option.Substring("--persistent=".Length);
			}
			Application.isEditor |= option == "--editor";
		}
		List<string> values = args.Where(a => !a.StartsWith("--") && a.Contains('=')).ToList();
		string script = args.FirstOrDefault(a => !a.StartsWith("--") && !a.Contains('='));

		foreach (string[] components in BootScene.Select(s => s.Split('+')).Where(c => FindType(c[0]) != null)) {
			Create(components, values.Where(v => v.StartsWith(components[0] + ".")).Select(v => v.Substring(v.IndexOf('.') + 1)));
		}
		Engine.Tick();
		if (script != null) {
			if (FindType(script.Split('+')[0]) == null) {
				Console.Error.WriteLine("No MonoBehaviour named " + script);
				return 1;
			}
			Create(script.Split('+'), values.Where(v => !v.Split('=')[0].Contains('.')));
			Engine.Tick();
		}
		Engine.RunUntil(() => !Engine.Busy);
		return 0;
	}

	private static Type FindType(string name)
	{
		return typeof(MonoSingleton<>).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())
			.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
	}

	// As a scene loads: the values are on the fields before Awake, and the objects the script refers to exist
	private static void Create(string[] components, IEnumerable<string> values)
	{
		GameObject gameObject = new GameObject(components[0]);
		gameObject.SetActive(false);
		foreach (string name in components.Reverse()) {
			Wire(gameObject.AddComponent(FindType(name)), 0);
		}
		Component main = gameObject.GetComponent(FindType(components[0]));
		foreach (string value in values) {
			string[] pair = value.Split('=', 2);
			FieldInfo field = main.GetType().GetField(pair[0], Fields);
			field.SetValue(main, Parse(pair[1], field.FieldType));
		}
		gameObject.SetActive(true);
	}

	// Inspector references left empty get an object of their own, as the test scene gives them
	private static void Wire(Component component, int depth)
	{
		foreach (FieldInfo field in component.GetType().GetFields(Fields)) {
			Type type = field.FieldType;
			bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
			bool sceneObject = type == typeof(GameObject)
					|| typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type);
			if (depth < 3 && serialized && sceneObject && field.GetValue(component) == null) {
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(component.transform, false);
				if (type == typeof(GameObject)) {
					field.SetValue(component, child);
					continue;
				}
				Component reference = child.AddComponent(type);
				field.SetValue(component, reference);
				Wire(reference, depth + 1);
			}
		}
	}

	private static object Parse(string text, Type type)
	{
		if (type.IsEnum) {
			return Enum.Parse(type, text, true);
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			IList list = (IList)Activator.CreateInstance(type);
			foreach (string item in text.Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				list.Add(Parse(item, type.GetGenericArguments()[0]));
			}
			return list;
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
