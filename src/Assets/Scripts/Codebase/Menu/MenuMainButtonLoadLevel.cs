using UnityEngine;

/// <summary>
/// Whatever is in the LevelName is what will be loaded.
/// </summary>
public class MenuMainButtonLoadLevel : MenuMainButtonLoad
{
	[SerializeField]
	string _levelName;

	protected override string LevelName
	{
		get
		{
			return _levelName;
		}
	}
}
