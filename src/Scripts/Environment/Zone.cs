/*
 * Trigger volume that sets PlayerInside true when a collider tagged Player enters and false when
 * one exits.
 */
using UnityEngine;

public class Zone : MonoBehaviour
{
	[SerializeField]
	private Collider _collider;
	public Collider Collider { get { return _collider; } }
	public bool PlayerInside { get; protected set; }

	public void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player")
		{
			PlayerInside = true;
		}
	}
	public void OnTriggerExit(Collider col)
	{
		if (col.tag == "Player")
		{
			PlayerInside = false;
		}
	}
}
