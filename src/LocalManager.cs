/*
 * Holds the saved language index and cycles it, storing each step under "Language", to pick the
 * matching flag sprite.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LocalManager : MonoBehaviour
{
	public static LocalManager Instance { get; private set; }

	//one flag per language, in the order NextLanguage goes through them
	public Sprite[] Flags;
	int currentLanguage = 0;

	void Awake()
	{
		Instance = this;
		if (ObscuredPrefs.HasKey("Language"))
		{
			currentLanguage = ObscuredPrefs.GetInt("Language");
		}
	}

	public void NextLanguage()
	{
		// With three flags, index 2 wraps back to 0.
		currentLanguage = (currentLanguage + 1) % Flags.Length;
		ObscuredPrefs.SetInt("Language", currentLanguage);
	}

	public Sprite GetFlag()
	{
		return Flags[currentLanguage];
	}
}
