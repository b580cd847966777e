using UnityEngine;

/// <summary>
/// Counts physics time while running and not won, and shows it as minutes, seconds and tenths, or
/// as a fixed text past ten minutes.
/// </summary>
public class Timer : MonoBehaviour {
	
	public static float time { get; private set; }
	public static bool running = false;
	
	public static string GetTimeAsText() {
		return GetTimeAsText(time);
	}
	
	public static string GetTimeAsText(float time)
	{
		// The cast binds first, so 75.36 gives 1:15.3.
		int s = (int) time%60;
		int m = (int) time/60;
		int decimals = (int) ((time - (int)time)*10);
		return "" + m + ":" + (s >= 10 ? "" : "0") + s + "." + decimals;
	}
	
	void Start () {
		running = false;
		time = 0.0f;
	}
	
	void FixedUpdate () {
		if (!running)
			return;
		if (PowerBar.isWin)
			return;
		time += Time.fixedDeltaTime;
		if (time/60.0f >= 10.0f) {
			guiText.text = ">10 min";
		} else {
			guiText.text = GetTimeAsText();
		}
	}
}
