using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	// Use this for initialization
	void Start(){
		// This keeps the whole GameObject across scene loads; Unity applies it only to root
		// objects.
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update(){

	}
}
