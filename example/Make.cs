using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the Unity editor does for a scene: objects, components, assets and the serialized fields that join them.
/// Art and audio can't be had, so every clip is a silent placeholder of a plausible length.
/// </summary>
public static class Make
{
	#region Objects

	/// <summary>
	/// A GameObject under the parent, at a local position.
	/// </summary>
	public static GameObject Object(string name, Transform parent = null, Vector3 position = default(Vector3), bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = position;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Adds a component and sets its serialized fields: name, value, name, value...
	/// </summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T component = go.AddComponent<T>();
		Set(component, fields);
		return component;
	}

	/// <summary>
	/// Adds a component that starts disabled, as an event waiting its turn does.
	/// </summary>
	public static T AddDisabled<T>(GameObject go, params object[] fields) where T : Behaviour
	{
		T component = Add<T>(go, fields);
		component.enabled = false;
		return component;
	}

	/// <summary>
	/// A sphere collider: a trigger unless said otherwise.
	/// </summary>
	public static SphereCollider Collider(GameObject go, float radius, bool isTrigger = true, bool enabled = true)
	{
		SphereCollider collider = go.AddComponent<SphereCollider>();
		collider.radius = radius;
		collider.isTrigger = isTrigger;
		collider.enabled = enabled;
		return collider;
	}

	/// <summary>
	/// Sets serialized fields by name: name, value, name, value...
	/// </summary>
	public static void Set(object target, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
		{
			Host.SetField(target, (string)fields[i], fields[i + 1]);
		}
	}

	#endregion

	#region Assets

	/// <summary>
	/// A silent clip of the given length.
	/// </summary>
	public static AudioClip Clip(string name, float seconds)
	{
		const int frequency = 1000;
		return AudioClip.Create(name, Mathf.Max(1, (int)(seconds * frequency)), 1, frequency, false);
	}

	/// <summary>
	/// A sound event with one placeholder clip, and female clips if given (a narrator's female clips are the keyboard version).
	/// </summary>
	public static SoundEvent Sound(string name, float seconds = 1.0f, bool loop = false, bool narrator = false, string femaleName = null)
	{
		SoundEvent se = ScriptableObject.CreateInstance<SoundEvent>();
		se.name = name;
		se.loop = loop;
		Set(se, "_isNarrator", narrator, "_audioClips", new AudioClip[] { Clip(name, seconds) });
		if (femaleName != null)
		{
			Set(se, "_audioClipsFemale", new AudioClip[] { Clip(femaleName, seconds) });
		}
		return se;
	}

	/// <summary>
	/// A narrated line: the controller version and the keyboard version.
	/// </summary>
	public static SoundEvent Narration(string name, float seconds)
	{
		return Sound(name, seconds, false, true, name + "_keyboard");
	}

	/// <summary>
	/// A ScriptableObject asset with its fields set, and a placeholder sound for each sound it leaves empty.
	/// </summary>
	public static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
	{
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		Set(asset, fields);
		return Sounds(asset, name);
	}

	/// <summary>
	/// Gives every empty SoundEvent field (and every SoundEvent array sized by an enum) a placeholder named for it.
	/// </summary>
	public static T Sounds<T>(T target, string prefix)
	{
		for (Type type = target.GetType(); type != null && type != typeof(UnityEngine.Object); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.FieldType == typeof(SoundEvent) && field.GetValue(target) == null)
				{
					field.SetValue(target, Sound(prefix + "_" + field.Name.TrimStart('_')));
				}
				else if (field.FieldType == typeof(SoundEvent[]))
				{
					EnumArray size = field.GetCustomAttribute<EnumArray>();
					SoundEvent[] sounds = (SoundEvent[])field.GetValue(target);
					if (size != null && (sounds == null || sounds.Length == 0))
					{
						string[] names = Enum.GetNames(size.propType);
						sounds = new SoundEvent[names.Length];
						for (int i = 0; i < names.Length; i++)
						{
							sounds[i] = Sound(prefix + "_" + field.Name.TrimStart('_') + "_" + names[i]);
						}
						field.SetValue(target, sounds);
					}
				}
			}
		}
		return target;
	}

	/// <summary>
	/// A value of a serializable struct or class (nested private ones too) with its fields set.
	/// </summary>
	public static object Value(Type owner, string typeName, params object[] fields)
	{
		Type type = owner.GetNestedType(typeName, BindingFlags.Public | BindingFlags.NonPublic) ?? owner;
		object value = Activator.CreateInstance(type);
		Set(value, fields);
		return value;
	}

	/// <summary>
	/// A value of a nested (private) enum, by name.
	/// </summary>
	public static object EnumValue(Type owner, string typeName, string name)
	{
		return Enum.Parse(owner.GetNestedType(typeName, BindingFlags.Public | BindingFlags.NonPublic), name);
	}

	/// <summary>
	/// An array of a nested type, for the serialized arrays of private structs.
	/// </summary>
	public static Array Values(Type owner, string typeName, params object[] items)
	{
		Type type = owner.GetNestedType(typeName, BindingFlags.Public | BindingFlags.NonPublic) ?? owner;
		Array array = Array.CreateInstance(type, items.Length);
		for (int i = 0; i < items.Length; i++)
		{
			array.SetValue(items[i], i);
		}
		return array;
	}

	/// <summary>
	/// A dialogue line played at one of the player's sound sources, or at the given transform.
	/// </summary>
	public static DialogueLine Line(SoundEvent se, Player.eSoundSources source = Player.eSoundSources.FrontCenter, Transform at = null)
	{
		DialogueLine line = new DialogueLine();
		line.soundEvent = se;
		line.soundOverride = source;
		line.soundSource = at;
		return line;
	}

	#endregion
}
