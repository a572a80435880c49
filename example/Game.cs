// The start: plays Unity's part. It builds the scenes in code, runs frames of 1/60 s and feeds the
// scripts one command a line from standard input, printing the scene after each:
// click NAME (a button), key CODE (a key down), wait SECONDS, enter NAME (the car enters a trigger).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EVP;

public static class Game {
	public static void Main()
	{
		Open(0);
		string line;
		while(!Application.hasQuit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Open(int index)
	{
		Engine.buildScene = Build;
		Engine.Load(index);
		Step();
		Print();
	}

	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ');
		string arg = words.Length > 1 ? words[1] : "";
		if(words[0] == "click" && Click(arg)) { }
		else if(words[0] == "key" && Enum.TryParse(arg, out KeyCode key)) Engine.Press(key);
		else if(words[0] == "enter" && GameObject.Find(arg)?.GetComponent<Collider>() is Collider trigger)
			GameObject.FindGameObjectWithTag("Player").SendMessage("OnTriggerEnter", trigger);
		else if(words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			for(int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
		}
		else { Console.WriteLine("unknown: " + line); return; }
		if(words[0] != "wait") Step();
		Print();
	}

	// A button press: calls the public method NAME of the scene's script that has it.
	static bool Click(string name)
	{
		foreach(var script in Engine.objects.SelectMany(o => o.components).OfType<MonoBehaviour>())
		{
			var method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			if(method != null) { method.Invoke(script, null); return true; }
		}
		return false;
	}

	// Runs a frame, and one more after a scene load, so the new scene has started.
	static void Step()
	{
		while(Engine.Frame()) { }
	}

	static void Print()
	{
		var shown = Engine.objects.Where(o => o.activeSelf).ToList();
		Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + " " + SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
		Console.WriteLine("shown: " + string.Join(" ", shown.Select(o => o.name)));
		foreach(var text in shown.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled)) Console.WriteLine(text.gameObject.name + ": " + text.text);
	}

	// Scene 0 is the menu, scene 2 free flight and scenes 3 to 22 levels 1 to 20.
	static string Build(int index)
	{
		if(index == 0)
		{
			Fill(new GameObject("menuController").AddComponent<menuController>());
			Hide("car1", "car2", "car3", "loadingImage");
			return "menu";
		}
		if(index < 2 || index > 22) return null;
		var play = new GameObject("myPlayController").AddComponent<myPlayController>();
		Fill(play);
		play.levelTime = 30;
		play.carToBeDestroy = 3;
		Hide("pauseDg", "steeringControls", "buttonControls");
		for(int i = 0; i < 4; i++) Hide("simpleCar" + i, "flyingCar" + i);
		play.playercar.tag = play.airPlane.tag = "Player";
		var car = play.playercar.AddComponent<myCar>();
		Fill(car);
		Engine.objects.Remove(car.bullet); // a prefab: only its copies are in the scene
		play.playercar.AddComponent<AudioSource>();
		foreach(var name in new[] { "race", "brake", "Flight", "instruction", "muzzle" }) new GameObject(name);
		Trigger("finish");
		Trigger("speedUp");
		Trigger("fly").AddComponent<flyInstructions>().enabled = false;
		return index == 2 ? "freeFlyMode" : "level " + (index - 2);
	}

	// An object for each public field of the script, named after it.
	static void Fill(MonoBehaviour script)
	{
		foreach(var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			var type = field.FieldType;
			if(type == typeof(GameObject)) field.SetValue(script, new GameObject(field.Name));
			else if(type == typeof(GameObject[])) field.SetValue(script, Enumerable.Range(0, 4).Select(i => new GameObject("car" + i)).ToArray());
			else if(type == typeof(Transform)) field.SetValue(script, new GameObject(field.Name).transform);
			else if(type == typeof(AudioClip)) field.SetValue(script, new AudioClip { name = field.Name });
			else if(typeof(Component).IsAssignableFrom(type)) field.SetValue(script, new GameObject(field.Name).AddComponent(type));
		}
	}

	static void Hide(params string[] names)
	{
		foreach(var name in names) Engine.objects.Find(o => o.name == name).SetActive(false);
	}

	static GameObject Trigger(string name)
	{
		var trigger = new GameObject(name) { tag = name };
		trigger.AddComponent<Collider>();
		return trigger;
	}
}
