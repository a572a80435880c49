// Stand-in for the UnityEngine API that the scripts call: Unity does not run here. Engine keeps the
// scene's objects and runs frames as Unity does (Start before the first Update, Invoke on scaled
// time, a key down for one frame, a scene load at the end of the frame); what a player would see or
// hear and this cannot show (a URL, quit, a sound, an object made, a scene loaded) prints one line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Console.WriteLine("made " + copy.name);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Engine.objects.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform = new RectTransform();
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }
		public bool CompareTag(string tag) { return this.tag == tag; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			var component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls methodName on every script of this object, as a collision does with OnTriggerEnter.
		public void SendMessage(string methodName, object value)
		{
			foreach(var script in components.OfType<MonoBehaviour>().ToList()) script.Call(methodName, value);
		}

		// Like Unity, both see active objects only.
		public static GameObject Find(string name) { return Engine.objects.Find(o => o.activeSelf && o.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.Find(o => o.activeSelf && o.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invoked { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

		internal void Call(string methodName, params object[] args)
		{
			GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(this, args);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		// No parents here, so local and world position are one.
		public Vector3 localPosition { get { return position; } set { position = value; } }
	}

	public class RectTransform : Transform { }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion { }

	public class Collider : Component { }
	public class Collision { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip, float volumeScale) { Console.WriteLine("sound " + clip.name); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	// Kept in memory for one run of the program.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Time {
		public static float time;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape, G, LeftControl }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Application {
		public static bool hasQuit;

		public static void OpenURL(string url) { Console.WriteLine("opened " + url); }
		public static void Quit() { Console.WriteLine("quit"); hasQuit = true; }
		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
	}

	// The engine's own part: the scene's objects, the frames, the keys down and the delayed calls.
	public static class Engine {
		public class Invoked { public MonoBehaviour target; public string method; public float due, repeat; }

		public static List<GameObject> objects = new List<GameObject>();
		public static Scene scene;
		// Set by the start: builds scene N and gives its name, or null where there is none.
		public static Func<int, string> buildScene;
		internal static int toLoad = -1;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static List<Invoked> invokes = new List<Invoked>();

		public static void Load(int index)
		{
			toLoad = -1;
			var old = objects;
			objects = new List<GameObject>();
			string name = buildScene(index);
			if(name == null) { objects = old; Console.WriteLine("no scene " + index); return; }
			invokes.Clear();
			scene = new Scene { name = name, buildIndex = index };
			Console.WriteLine("loaded scene " + index + " " + name);
		}

		public static void Press(KeyCode key) { keysDown.Add(key); }

		// Runs one frame of 1/60 s; true when it ended with a scene load.
		public static bool Frame()
		{
			Time.time += Time.timeScale / 60f;
			var scripts = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
			foreach(var b in scripts) if(!b.started) { b.started = true; b.Call("Start"); }
			foreach(var b in scripts) if(b.enabled && b.gameObject.activeSelf) b.Call("Update");
			foreach(var i in invokes.ToList())
			{
				if(i.due > Time.time || !invokes.Contains(i)) continue;
				if(i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
				i.target.Call(i.method);
			}
			keysDown.Clear();
			if(toLoad < 0) return false;
			Load(toLoad);
			return true;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
		public int buildIndex;
	}

	public static class SceneManager {
		public static Scene GetActiveScene() { return Engine.scene; }
		public static void LoadScene(int sceneBuildIndex) { Engine.toLoad = sceneBuildIndex; }
		public static void LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); }
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Behaviour {
		public string text = "";
	}
}

// Only imported by the scripts; nothing in it is called.
namespace UnityEngine.Advertisements {
	public static class Advertisement { }
}
