/*
 * Applies this trigger's location type override to any Character that enters and clears it when
 * that Character leaves.
 */
using UnityEngine;

public class LocationTypeTrigger : MonoBehaviour
{

	[SerializeField]
	LocationType _locationType;
	
	private void OnTriggerEnter( Collider other )
	{ 
		Character chacter = other.GetComponent<Character>();
		if (chacter)
		{
			chacter.SetLocationTypeOverride( _locationType );
		}
	}

	private void OnTriggerExit( Collider other )
	{
		Character chacter = other.GetComponent<Character>();
		if ( chacter )
		{
			chacter.ClearLocationTypeOverride();
		}
	}
}
