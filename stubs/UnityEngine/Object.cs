// Stand-in for Unity's Object and ScriptableObject: identity, null after Destroy, Destroy, Instantiate, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;

		internal int id = ++nextId;
		internal bool destroyed;
		internal string objectName = "";

		public string name
		{
			get
			{
				Component component = this as Component;
				return component != null ? component.gameObject.name : objectName;
			}
			set
			{
				Component component = this as Component;
				if (component != null)
				{
					component.gameObject.name = value;
				}
				else
				{
					objectName = value;
				}
			}
		}

		public int GetInstanceID()
		{
			return id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Host.destroyQueue.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				Transform root = go.transform;
				while (root.parentTransform != null)
				{
					root = root.parentTransform;
				}
				root.gameObject.keepOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Component component in Host.components)
			{
				if (component is T && !component.destroyed && component.gameObject.activeInHierarchy)
				{
					return (T)(object)component;
				}
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Clone(original, null, Quaternion.identity, false);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Clone(original, position, rotation, true);
		}

		static T Clone<T>(T original, Vector3? position, Quaternion rotation, bool placed) where T : Object
		{
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)(object)original).gameObject;
			}
			if (source == null)
			{
				// A null original reaches this point and fails with a NullReferenceException
				// inside CopyObject, whereas Unity's Instantiate throws an ArgumentException for a
				// null original.
				Object copy = (Object)CopyObject(original, new Dictionary<Object, Object>(), 0);
				copy.id = ++nextId;
				copy.objectName = original.name + "(Clone)";
				return (T)copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			List<Component> made = new List<Component>();
			GameObject clone = CloneTree(source, null, map, sources, made);
			for (int i = 0; i < made.Count; i++)
			{
				CopyFields(sources[i], made[i], map);
			}
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = placed ? position.Value : source.transform.position;
			clone.transform.localRotation = placed ? rotation : source.transform.rotation;
			Host.Added(made);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources, List<Component> made)
		{
			GameObject go = new GameObject(source.name, false);
			go.activeSelfValue = source.activeSelfValue;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			foreach (Component component in source.components)
			{
				if (component.destroyed)
				{
					continue;
				}
				Component copy = component is Transform ? new Transform() : (Component)Activator.CreateInstance(component.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[component] = copy;
				sources.Add(component);
				made.Add(copy);
			}
			Transform transform = go.transform;
			transform.parentTransform = parent;
			if (parent != null)
			{
				parent.children.Add(transform);
			}
			transform.localPosition = source.transform.localPosition;
			transform.localRotation = source.transform.localRotation;
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, transform, map, sources, made);
			}
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		// Unity copies a script's serialized fields (public or [SerializeField]); the stand-in's own engine classes keep all their fields.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			if (from is Behaviour)
			{
				((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
			}
			for (Type type = from.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (Array.IndexOf(engineBases, type) >= 0)
				{
					continue;
				}
				bool engine = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine || IsSerialized(field))
					{
						field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
					}
				}
			}
		}

		static bool IsSerialized(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
			{
				return false;
			}
			return IsSerializable(field.FieldType);
		}

		static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(type.GetGenericArguments()[0]);
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| type.Assembly == typeof(Object).Assembly && type.IsValueType
				|| type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy here, whereas Unity's serializer has no null for
			// custom [Serializable] classes and gives such a field a fresh instance.
			if (value == null)
			{
				return null;
			}
			Object unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null))
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || depth > 10)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth + 1));
				}
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly)
			{
				return CopyObject(value, map, depth + 1);
			}
			return value;
		}

		static object CopyObject(object value, Dictionary<Object, Object> map, int depth)
		{
			Type type = value.GetType();
			object copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(type)
				: Activator.CreateInstance(type, true);
			CopyFields(value, copy, map, depth);
			return copy;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			// Here the new instance gets no Awake or OnEnable call, whereas Unity's CreateInstance
			// runs both on it.
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}
	}
}
