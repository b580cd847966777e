using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;


/// <summary>
/// Local best-times list kept in PlayerPrefs as two parallel comma-joined strings, names and times,
/// sorted by time ascending.
/// </summary>
public class Highscore : MonoBehaviour {
	
	public string secretKey = "12345"; // Edit this value and make sure it's the same as the one stored on the server
	public string PostScoreUrl = "http://highscores.example/.../postScore.php?";
	public string GetHighscoreUrl = "http://highscores.example/.../getHighscore.php";
	
	private Rect windowRect;
	public GUISkin Skin;
	private string name = "Name";
	private string score = "Score";
	public static bool showPost = true;
	string WindowTitel = "";
	private Vector2 scrollPosition;
	string ScoreNames = "";
	string ScoreTimes = "";
	Vector3 scale;
	public int maxNameLength = 12;
	public int getLimitScore = 13;
	private float originalWidth = 960f;  // define here the original resolution
	private float originalHeight = 600f; // you want to use for your GUI layout
	public float windowWidth = 380;
	private float windowHeight = 300;

	// Use this for initialization

	void Start () {

		// Window is laid out in the 960x600 design space and scaled in OnGUI.
		windowRect = new Rect(originalWidth * 0.2f, 160.0f, originalWidth * 0.52f, 310);
		StartCoroutine("GetScore");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Rebuilds the name and time columns from PlayerPrefs; does nothing while the post form is
	/// showing.
	/// </summary>
	void GetScore()
	{
		if(!showPost)
		{
			ScoreNames = "";
			ScoreTimes = "";
			// An empty list leaves both columns blank.
			if(PlayerPrefs.GetString("highscore_scores") == string.Empty)
				return;
			
			// Split our names / scores
			string[] names		= PlayerPrefs.GetString("highscore_names").Split(',');
			// Scores must have as many entries as names, since scores[i] is indexed by the names
			// loop.
			string[] scores		= PlayerPrefs.GetString("highscore_scores").Split(',');
			
			for(int i = 0; i < names.Length; i++)
			{
				ScoreNames 	+= names[i] 	+ "\n";
				// Times are stored as raw seconds and formatted here, e.g. 75.3 shows as 1:15.3.
				string timeText = Timer.GetTimeAsText(float.Parse(scores[i], CultureInfo.InvariantCulture));
				ScoreTimes 	+= timeText	+ "\n";
			}
		}
	}
	
	/// <summary>
	/// Inserts the name and time so the list stays sorted by ascending time, then hides the form
	/// and refreshes the display.
	/// </summary>
	void PostScore(string name, float score)
	{
		// A comma would split the stored list, so it is dropped from the name.
		name = name.Replace(",", "");
		if(PlayerPrefs.GetString("highscore_scores").Length == 0)
		{
			// First Entry on the Highscore list
			PlayerPrefs.SetString("highscore_names",name);
			// Score text is written and read back in the invariant culture, so a comma never ends up
			// inside a time.
			PlayerPrefs.SetString("highscore_scores",score.ToString(CultureInfo.InvariantCulture));
		}
		else
		{
			// Split our names / scores
			List<string> names		= new List<string>(PlayerPrefs.GetString("highscore_names").Split(','));
			List<string> scores		= new List<string>(PlayerPrefs.GetString("highscore_scores").Split(','));
			// Parsed copy is only for the search; the string lists are what get stored.
			List<float> floatScores	= scores.ConvertAll(p => float.Parse(p, CultureInfo.InvariantCulture));
			
			// BinarySearch returns a negative value for a missing entry,
			// which encodes the position where it has to be inserted.
			int pos = floatScores.BinarySearch(score);
			// Negative result is the bitwise complement of the insert position; e.g. -3 gives
			// index 2. An equal time inserts at the found index, before the existing entry.
			if(pos < 0)
				pos = (pos + 1) * -1;
			
			// Insert Score and Name at the correct place in our Scores list
			scores.Insert(pos,score.ToString(CultureInfo.InvariantCulture));
			// Names and scores get the same index so the two lists stay paired.
			names.Insert(pos,name);
			
			// Store the lists including the new entry
			PlayerPrefs.SetString("highscore_names",	string.Join(",",names.ToArray()));
			PlayerPrefs.SetString("highscore_scores",	string.Join(",",scores.ToArray()));
		}
		// The form is closed after one post so the same time cannot be posted twice.
		showPost = false;
		GetScore();
	}
	
	

	/// <summary>
	/// Draws in 960x600 design coordinates by scaling the GUI matrix to the real screen.
	/// </summary>
	void OnGUI()
	{
		// for adjusting the window to GUI size changes we use the scale vector
		scale.x = Screen.width/originalWidth; // calculate hor scale
        scale.y = Screen.height/originalHeight; // this is the scale vertical
        scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		Color c = GameObject.Find("PostForm").guiTexture.color;
		// The PostForm background is visible only while the post form is active.
		c.a = (showPost == false)?0:1;
		GameObject.Find("PostForm").guiTexture.color = c;
		
		GUI.skin = Skin;
		
		windowRect = GUILayout.Window(0, windowRect, DoMyWindow,WindowTitel);
		
		if(showPost)
		{
			name 			= GUI.TextField(new Rect(380, 220, 335, 50),name,maxNameLength);
			GUI.Label(new Rect(435, 284, 280, 60), Timer.GetTimeAsText());
			// The button has no caption; its graphic comes from the skin or the PostForm texture.
			if(GUI.Button(new Rect(544, 344, 165, 70), ""))
			{
				// Posts the timer's current value, not the text typed in the label.
				PostScore(name,Timer.time);
			}
		}
		
		// Matrix is restored so later GUI code draws unscaled.
		GUI.matrix = svMat; // restore matrix before returning
	}
	
	private void Send()
	{
	}

	/// <summary>
	/// Window contents: names and times side by side in a scroll view; it sets the same scaling as
	/// OnGUI.
	/// </summary>
	private void DoMyWindow(int windowID)
	{
		// for adjusting the window to GUI size changes we use the scale vector
		scale.x = Screen.width/originalWidth; // calculate hor scale
        scale.y = Screen.height/originalHeight; // this is the scale vertical
        scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		GUI.skin = Skin;
		scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.Width (windowRect.width), GUILayout.Height (windowRect.height));
		GUILayout.BeginHorizontal();
		GUILayout.Label(ScoreNames,GUILayout.Width (320.0f));
		GUILayout.Label(ScoreTimes);
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView ();
		
		GUI.matrix = svMat; // restore matrix before returning
	}
	
	/// <summary>
	/// Returns the MD5 of the ASCII bytes of input as 32 uppercase hex characters.
	/// </summary>
	public string Md5Sum(string input)
	{
		// Create a new instance of the MD5 object.
    	MD5 md5Hasher = MD5.Create();

    	// Convert the input string to a byte array and compute the hash.
    	byte[] data = System.Text.Encoding.ASCII.GetBytes(input);
    	byte[] hash = md5Hasher.ComputeHash(data);
		
    	// Create a new Stringbuilder to collect the bytes
    	// and create a string.
    	System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
	
		// Loop through each byte of the hashed data 
    	// and format each one as a hexadecimal string.
    	for (int i = 0; i < hash.Length; i++)
    	{
        	sBuilder.Append(hash[i].ToString("X2"));
    	}
        return sBuilder.ToString();
	}
}
