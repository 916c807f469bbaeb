using UnityEngine;

/// <summary>
/// Enable and disable UI
/// </summary>
public class MenuMainButtonDisableEnable : MenuMainButton
{
	[SerializeField]
	GameObject _enable;

	[SerializeField]
	GameObject _disable;

	/// <summary>
	/// Actual submit override
	/// </summary>
	public override void Submit ()
	{
		_disable.SetActive(false);
		_enable.SetActive(true);
	}
}
