using System;
using UnityEngine;

/// <summary>
/// Fields are never read in this class.
/// </summary>
public class CallJavaCode : MonoBehaviour 
{
	private IntPtr JavaClass;
	private int vibrate;
	
	// Use this for initialization
	void Start () 
	{
	}
}
