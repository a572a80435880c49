using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new run: empty PlayerPrefs, a video ready, the free-flight ad not yet shown.
// What the stand-ins print (ads, sounds, links, objects made) is kept for the test to read.
public abstract class SceneTest {
	readonly StringWriter output = new StringWriter();

	protected SceneTest()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Application.hasQuit = false;
		AppLovin.LoadRewardedInterstitial();
		typeof(menuController).GetField("ftAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
	}

	protected static void Do(params string[] commands) { foreach(var command in commands) Game.Command(command); }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static GameObject InScene(string name) { return Engine.objects.Find(o => o.name == name); }
	protected static string Text(string name) { return InScene(name).GetComponent<Text>().text; }
	protected int Said(string line) { return output.ToString().Split('\n').Count(l => l.TrimEnd() == line); }
}
