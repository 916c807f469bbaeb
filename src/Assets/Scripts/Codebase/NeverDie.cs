/*
 * The first instance survives scene loads, and later instances only log a message. GOID holds the
 * GameObject's instance ID, refreshed every frame.
 */
using UnityEngine;

public class NeverDie: MonoBehaviour
{
	static NeverDie thisInstant;

	public int GOID;

	void Awake()
	{
		if(thisInstant == null)
		{
			thisInstant=this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Debug.Log("HRTFControls didn't stick???");
		}
	}

	void Update()
	{
		GOID =  gameObject.GetInstanceID();
	}
}
