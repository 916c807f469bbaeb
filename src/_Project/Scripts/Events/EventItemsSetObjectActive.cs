/*
 * Event step that activates _activeObject if any listed item matches the player's WeaponStats,
 * WeaponRangedStats, ArmourSet or ShieldStats. An empty list only logs a warning, and the step
 * completes in every case.
 */
using UnityEngine;

public class EventItemsSetObjectActive : BaseEventLogic
{
	[SerializeField]
	private ItemStats[]		_items;
	[SerializeField]
	private GameObject		_activeObject;


	protected override void		EventStart()
	{
		if (_items.Length > 0)
		{
			bool inInventory = false;
			for (int i = 0; i < _items.Length; i++)
			{
				if (_items[i] == PlayerManager.Player.WeaponStats ||
					_items[i] == PlayerManager.Player.WeaponRangedStats ||
					_items[i] == PlayerManager.Player.ArmourSet ||
					_items[i] == PlayerManager.Player.ShieldStats)
				{
					inInventory = true;
					break;
				}
			}
			if (inInventory == true && _activeObject != null)
				_activeObject.SetActive(true);
		}
		else
			Debug.LogWarning("EventItemsSetObjectActive: You need to add items to event " + gameObject.name, gameObject);
		eventManager.EventComplete();
	}
}
