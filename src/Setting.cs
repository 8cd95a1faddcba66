/*
 * Settings menu handlers that keep sliders, labels and ObscuredPrefs in step. Volume is stored as
 * 0..1 but shown as 0..100. Sensitivity is stored at full precision but shown cut to one decimal.
 * Quality and language are passed on to QualitySettings and LocalManager.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class Setting : MonoBehaviour
{
	public Image[] FlagsObjects;


	public Slider AudioSlider;
	public Text AudioVolumeText;

	public Color StandartColor;
	public Text CurrentOptionText;

	public Slider SensivitySlider;
	public Text currentSensivity;
	void Awake()
	{
		CurrentOptionText.color = Color.white;

	}

	void Start()
	{
		if (ObscuredPrefs.HasKey("Sensivity"))
		{
			float tempFloat = ObscuredPrefs.GetFloat("Sensivity");
			// Truncates rather than rounds to one decimal: 1.37 becomes 1.3, and that value is
			// also set on the slider.
			tempFloat = (int)(tempFloat * 10.0f) / 10.0f;
			SensivitySlider.value = tempFloat;
			currentSensivity.text = "" + tempFloat;
		}
	}






	public void OnStartVolume()
	{
		// A saved volume of 0.75 becomes 75. With nothing saved, it starts at 100.
		float valueInt = ObscuredPrefs.HasKey("MainVolume") == true ?
		ObscuredPrefs.GetFloat("MainVolume") * 100 : 100;
		AudioVolumeText.text = "" + valueInt;
		AudioSlider.value = valueInt;
		AudioListener.volume = valueInt / 100;
	}



	public void ChangeSensivity()
	{
		float tempFloat = SensivitySlider.value;


		ObscuredPrefs.SetFloat("Sensivity", tempFloat);
		tempFloat = (int)(tempFloat * 10.0f) / 10.0f;
		currentSensivity.text = "" + tempFloat;
	}



	void Update()
	{
	}


	public void ChangeLanguage()
	{

		LocalManager.Instance.NextLanguage();
		SpriteLanguageChange();
	}

	public void SpriteLanguageChange()
	{
		for (int i = 0; i < FlagsObjects.Length; ++i)
		{
			FlagsObjects[i].sprite = LocalManager.Instance.GetFlag();
		}
	}

	public void ChangeSound(float value)
	{
		// Rounds to a whole percent, so 42.6 becomes 43, shown as 43 and saved as 0.43.
		float valueInt = Mathf.RoundToInt(value);
		AudioSlider.value = valueInt;
		AudioVolumeText.text = "" + valueInt;
		AudioListener.volume = valueInt / 100;
		ObscuredPrefs.SetFloat("MainVolume", valueInt / 100);
	}


	/// <summary>
	/// Tracks the highlighted option text: the previous one returns to StandartColor and the passed
	/// one turns white.
	/// </summary>
	public void ChangeOptionsMenu(Text textChange)
	{
		CurrentOptionText.color = StandartColor;
		textChange.color = Color.white;
		CurrentOptionText = textChange;
	}

	



	public void setQuality(int level)
	{
		QualitySettings.SetQualityLevel(level);
		ObscuredPrefs.SetInt("QualitySetting", level);
	}
}
