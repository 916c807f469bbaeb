/*
 * Property attribute that keeps the Type passed to its constructor in propType.
 */
using UnityEngine;
using System;

public class EnumArray : PropertyAttribute
{
	public Type propType;
	public EnumArray(Type aType)
	{
		propType = aType;
	}
}
