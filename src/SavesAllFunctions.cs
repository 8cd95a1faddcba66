using System.Runtime.CompilerServices;
using UnityEngine;

public class SavesAllFunctions : MonoBehaviour
{
	
	
	public static bool Local;
	//1 morning, 2 day, 3 evening, 4 night
	public int m_TimeDay = 1;
	/// <summary>
	/// Instance refers to whichever copy of this component woke most recently.
	/// </summary>
	public static SavesAllFunctions Instance { get; private set; }
	void Awake()
	{
		Instance = this;
	}

	public void ChangeTimeDay(int timeDay)
	{
		m_TimeDay = timeDay;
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
