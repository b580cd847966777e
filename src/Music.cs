/*
 * Keeps one music object across scenes and sets the second audio source's volume to the power
 * bar's fill fraction, or to silence when no bar exists.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	
	static Music instance;
	AudioSource boost;
	
	void Awake() {
		
		if (instance)
		{
			instance.GetComponents<AudioSource>()[1].volume = 0.0f;
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		boost = GetComponents<AudioSource>()[1];
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () 
	{
		
		GameObject powerBar = GameObject.Find("PowerBar");
		if (!powerBar) {
			boost.volume = 0.0f;
			return;
		}
		boost.volume = powerBar.GetComponent<PowerBar>().GetPower()/powerBar.GetComponent<PowerBar>().goalPower;
	}
}
