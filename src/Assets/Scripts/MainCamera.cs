/*
 * Keeps the first MainCamera to start alive across scene loads and destroys any later duplicates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainCamera : MonoBehaviour {

	
	static MainCamera main;
	
	Scene scene;
	
	public int ID;

	      
	public void Start() {

		if( !main ) {
			main = this;
		} else {
			Destroy( gameObject );
		}

		DontDestroyOnLoad( gameObject );
		ID = GetInstanceID();
	}
}
