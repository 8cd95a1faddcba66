using System.Runtime.CompilerServices;
using UnityEngine;

public class SavesAllFunctions : MonoBehaviour
{
	
	
	public static bool Local;
	/// <summary>
	/// Instance refers to whichever copy of this component woke most recently.
	/// </summary>
	public static SavesAllFunctions Instance { get; private set; }
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
