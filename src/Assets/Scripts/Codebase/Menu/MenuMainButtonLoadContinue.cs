using UnityEngine;

/// <summary>
/// Load continue.
/// </summary>
public class MenuMainButtonLoadContinue : MenuMainButtonLoad
{
	/// <summary>
	/// I set the active state to enabled in the onEnable so the code still
	/// runs (it wouldn't if I used Awake or Start which are only called
	/// once.
	/// </summary>
	void OnEnable()
	{
		if (!PlatformManager.SaveDataExists)
		{
			gameObject.SetActive(false);
		}
	}

	protected override string LevelName
	{
		get
		{
			return PlatformManager.SaveDataLevel;
		}
	}
}
