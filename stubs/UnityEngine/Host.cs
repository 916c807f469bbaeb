// Stand-in for what Unity's player does for the scripts: frames, object lifecycle, scene builds, serialized field setup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal enum Message
	{
		Awake,
		OnEnable,
		Start,
		Update,
		LateUpdate,
		OnDisable,
		OnDestroy,
		OnTriggerEnter,
		OnTriggerExit,
		OnApplicationQuit,
		OnGUI
	}

	public static class Host
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
		static int building;
		internal static int frame;

		public static TextWriter Output { get; set; } = Console.Out;

		public static bool HasQuit { get; private set; }

		public static void Write(string line)
		{
			Output.WriteLine(line);
		}

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.NextFrame();
			frame++;
			foreach (Component component in components.ToArray())
			{
				if (!component.started && component.awoken && Runs(component))
				{
					component.started = true;
					Send(component, Message.Start);
				}
			}
			SendEach(Message.Update);
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
				{
					coroutine.done = true;
				}
				if (!coroutine.done && coroutine.Ready)
				{
					coroutine.Step();
				}
			}
			coroutines.RemoveAll(coroutine => coroutine.done);
			SendEach(Message.LateUpdate);
			// Trigger messages are sent after LateUpdate in this stub, while Unity's physics step
			// and its trigger messages come before Update.
			Physics.UpdateTriggers();
			// OnGUI is sent once per frame in this stub, while Unity sends it for each GUI event,
			// which means at least a layout pass and a repaint pass every frame.
			SendEach(Message.OnGUI);
			FlushDestroys();
			SceneManager.LoadPending();
		}

		public static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building > 0)
			{
				return;
			}
			Component[] built = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component component in built)
			{
				component.pending = false;
			}
			foreach (Component component in built)
			{
				Activate(component);
			}
		}

		public static void SetField(object target, string name, object value)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, AnyInstance);
				if (field != null)
				{
					if (value is IConvertible && field.FieldType.IsPrimitive && !field.FieldType.IsInstanceOfType(value))
					{
						value = Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture);
					}
					field.SetValue(target, value);
					return;
				}
			}
			throw new ArgumentException("No field '" + name + "' on " + target.GetType().Name);
		}

		public static void RegisterScene(string name, Action build)
		{
			SceneManager.names.Add(name);
			SceneManager.builds.Add(build);
		}

		internal static void Quit()
		{
			foreach (Component component in components.ToArray())
			{
				if (component.awoken && Runs(component))
				{
					Send(component, Message.OnApplicationQuit);
				}
			}
			HasQuit = true;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
			}
			foreach (Component component in components)
			{
				component.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingAwake.Clear();
			building = 0;
			frame = 0;
			HasQuit = false;
			SceneManager.Reset();
			Physics.Reset();
			Time.Reset();
			Input.Reset();
		}

		static bool Runs(Component component)
		{
			return !component.destroyed && component.IsOn && component.gameObject.activeInHierarchy;
		}

		static void SendEach(Message message)
		{
			foreach (Component component in components.ToArray())
			{
				if (component.started && Runs(component))
				{
					Send(component, message);
				}
			}
		}

		internal static void Added(List<Component> added)
		{
			components.AddRange(added);
			foreach (Component component in added)
			{
				if (building > 0)
				{
					component.pending = true;
					pendingAwake.Add(component);
				}
				else
				{
					Activate(component);
				}
			}
		}

		internal static void Activate(Component component)
		{
			if (component.pending || component.destroyed || !component.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!component.awoken)
			{
				component.awoken = true;
				Send(component, Message.Awake);
			}
			if (!component.enableSent && Runs(component))
			{
				component.enableSent = true;
				Send(component, Message.OnEnable);
			}
		}

		internal static void Deactivate(Component component)
		{
			if (component.enableSent)
			{
				component.enableSent = false;
				Send(component, Message.OnDisable);
			}
		}

		internal static void Propagate(GameObject go, bool active)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (active)
				{
					Activate(component);
				}
				else
				{
					Deactivate(component);
				}
			}
			if (!active)
			{
				foreach (Coroutine coroutine in coroutines)
				{
					if (ReferenceEquals(coroutine.owner.owner, go))
					{
						coroutine.done = true;
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Propagate(child.gameObject, active);
				}
			}
		}

		internal static void SendAll(GameObject go, Message message, object argument)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (!component.destroyed)
				{
					Send(component, message, argument);
				}
			}
		}

		// Messages are found by name on the script's type or its bases, any access, as Unity does; an exception is logged and the frame goes on.
		internal static void Send(Component component, Message message, object argument = null)
		{
			MethodInfo method = Messages(component.GetType())[(int)message];
			if (method == null)
			{
				return;
			}
			try
			{
				IEnumerator routine = method.Invoke(component, argument == null ? null : new[] { argument }) as IEnumerator;
				if (routine != null && component is MonoBehaviour)
				{
					((MonoBehaviour)component).StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Write(e.InnerException.ToString());
			}
		}

		static MethodInfo[] Messages(Type type)
		{
			MethodInfo[] found;
			if (messages.TryGetValue(type, out found))
			{
				return found;
			}
			string[] names = Enum.GetNames(typeof(Message));
			found = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				int parameters = i == (int)Message.OnTriggerEnter || i == (int)Message.OnTriggerExit ? 1 : 0;
				for (Type t = type; t != typeof(Component) && found[i] == null; t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(AnyInstance))
					{
						if (method.Name == names[i] && method.GetParameters().Length == parameters)
						{
							found[i] = method;
							break;
						}
					}
				}
			}
			messages[type] = found;
			return found;
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object target = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(target);
			}
		}

		static void DestroyNow(Object target)
		{
			if (target.destroyed)
			{
				return;
			}
			GameObject go = target as GameObject;
			Component single = target as Component;
			if (ReferenceEquals(go, null) && ReferenceEquals(single, null))
			{
				target.destroyed = true;
				return;
			}
			if (single is Transform)
			{
				Write("Can't destroy Transform component of '" + single.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			List<Component> doomed = new List<Component>();
			if (ReferenceEquals(go, null))
			{
				doomed.Add(single);
			}
			else
			{
				Collect(go, tree);
				foreach (GameObject g in tree)
				{
					doomed.AddRange(g.components);
				}
			}
			foreach (Component component in doomed)
			{
				Deactivate(component);
			}
			foreach (Component component in doomed)
			{
				if (component.awoken)
				{
					Send(component, Message.OnDestroy);
				}
			}
			foreach (Component component in doomed)
			{
				component.destroyed = true;
				components.Remove(component);
			}
			if (ReferenceEquals(go, null))
			{
				single.owner.components.Remove(single);
			}
			else if (go.transform.parentTransform != null)
			{
				go.transform.parentTransform.children.Remove(go.transform);
			}
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, tree);
			}
		}

		internal static void DestroyScene()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad)
				{
					DestroyNow(go);
				}
			}
			FlushDestroys();
		}
	}
}
