// Stand-in for UnityEngine.SceneManagement: a scene is built by the builder the host registers under its name
// (objects created while it runs belong to that scene); loads take effect at the start of the next frame.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly SceneData d;
		internal Scene(SceneData d) { this.d = d; }
		public string name { get { return d?.name; } }
		public bool isLoaded { get { return d != null && d.loaded; } }
		public int buildIndex { get { return d != null ? d.buildIndex : -1; } }
		public int handle { get { return d != null ? d.handle : 0; } }
		internal SceneData Data { get { return d; } }
		public static bool operator ==(Scene a, Scene b) { return a.d == b.d; }
		public static bool operator !=(Scene a, Scene b) { return a.d != b.d; }
		public override bool Equals(object o) { return o is Scene s && s.d == d; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		/// <summary>Stand-in only: the scene called `name` is made by running `build` (build index = registration order).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!Engine.buildOrder.Contains(name)) Engine.buildOrder.Add(name);
			Engine.builders[name] = build;
		}


		public static int sceneCount { get { return Engine.scenes.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index]); }
		public static Scene GetActiveScene() { return new Scene(Engine.active); }
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded || scene.Data.building) return false;
			Engine.active = scene.Data;
			return true;
		}
		public static Scene GetSceneByName(string name) { return new Scene(Engine.scenes.FirstOrDefault(s => s.loaded && s.name == name)); }


		/// <summary>Loads on the next frame (Single unloads the other scenes, DontDestroyOnLoad objects stay).</summary>
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.sceneOps.Add(() => Engine.LoadNow(sceneName, mode)); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			Engine.asyncOps.Add((op, () => Engine.LoadNow(sceneName, mode), Time.frameCount));
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			SceneData s = Engine.scenes.FirstOrDefault(x => x.loaded && x.name == sceneName);
			var op = new AsyncOperation();
			Engine.asyncOps.Add((op, () => { if (s != null && s.loaded) Engine.Unload(s); }, Time.frameCount));
			return op;
		}
	}
}
