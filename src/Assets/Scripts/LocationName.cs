/*
 * On Start, replaces the placeholder name with this GameObject's name.
 */
using UnityEngine;

public class LocationName : MonoBehaviour
{
	public string locationName = "---";
	
	void Start()
	{
		locationName=gameObject.name;	
		
	}
}
