// Stand-in for Unity's GameObject: components, active state, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;

		/// <summary>
		/// Any string is stored here, while Unity throws when the tag is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject(string name) : this(name, false)
		{
			Transform transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Host.Added(new List<Component> { transform });
		}

		internal GameObject(string name, bool bare)
		{
			objectName = name;
			Host.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue)
				{
					return false;
				}
				Transform parent = transform.parentTransform;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy)
			{
				Host.Propagate(this, !was);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return transform;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (System.Reflection.FieldInfo field in require.GetType().GetFields())
				{
					Type required = field.GetValue(require) as Type;
					if (required != null && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.owner = this;
			components.Add(component);
			Host.Added(new List<Component> { component });
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component) && !component.destroyed)
				{
					return component;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T && !component.destroyed)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			Collect(found, false);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found, true);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool children)
		{
			if (children && !activeInHierarchy)
			{
				return;
			}
			foreach (Component component in components)
			{
				if (component is T && !component.destroyed)
				{
					found.Add((T)(object)component);
				}
			}
			if (children)
			{
				foreach (Transform child in transform.children)
				{
					child.gameObject.Collect(found, true);
				}
			}
		}
	}
}
