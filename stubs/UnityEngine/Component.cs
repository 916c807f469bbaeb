// Stand-in for Unity's Component, Behaviour and MonoBehaviour: owner object, enabled state, coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool enableSent;
		internal bool started;
		internal bool pending;

		internal virtual bool IsOn
		{
			get { return true; }
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		/// <summary>
		/// This is read-only in this stub, unlike Unity, where a component's tag can also be set.
		/// </summary>
		public string tag
		{
			get { return owner.tag; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		internal override bool IsOn
		{
			get { return isEnabled; }
		}

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (value)
				{
					Host.Activate(this);
				}
				else
				{
					Host.Deactivate(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!owner.activeInHierarchy)
			{
				// Unity logs this as an error; this stub writes it as a plain line, without the
				// prefix that Debug.LogError adds here.
				Host.Write("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			Host.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.owner, this))
			{
				routine.done = true;
			}
		}
	}
}
