// Stand-in for Unity's SceneManager: scenes the host registered under a name, loaded at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		/// <summary>
		/// Unity's enum also has Additive; only Single exists here, so every load replaces the
		/// active scene.
		/// </summary>
		Single
	}

	public struct Scene
	{
		internal string sceneName;
		internal int index;
		internal bool loaded;

		public string name
		{
			get { return sceneName; }
		}

		public int buildIndex
		{
			get { return index; }
		}

		public bool isLoaded
		{
			get { return loaded; }
		}

		public bool isDirty
		{
			get { return false; }
		}
	}

	public static class SceneManager
	{
		internal static readonly List<string> names = new List<string>();
		internal static readonly List<Action> builds = new List<Action>();
		internal static Scene active = new Scene { index = -1 };
		internal static string pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount
		{
			get { return active.loaded ? 1 : 0; }
		}

		public static Scene GetSceneAt(int index)
		{
			if (index != 0 || !active.loaded)
			{
				throw new ArgumentException("Index out of range");
			}
			return active;
		}

		public static void LoadScene(string sceneName)
		{
			if (names.IndexOf(sceneName) < 0)
			{
				Host.Write("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pending = sceneName;
		}

		internal static void LoadPending()
		{
			if (pending == null)
			{
				return;
			}
			int index = names.IndexOf(pending);
			pending = null;
			Host.DestroyScene();
			active = new Scene { sceneName = names[index], index = index, loaded = true };
			Host.Build(builds[index]);
			if (sceneLoaded != null)
			{
				sceneLoaded(active, LoadSceneMode.Single);
			}
		}

		internal static void Reset()
		{
			names.Clear();
			builds.Clear();
			active = new Scene { index = -1 };
			pending = null;
			sceneLoaded = null;
		}
	}
}
