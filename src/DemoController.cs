/*
 * Toggles a help panel from a button: keyboard or mobile instructions, chosen by the input
 * controller's mobile flag, with the button label following the state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BelvaLia.InputModel;

public class DemoController : MonoBehaviour
{
	[SerializeField]
	public GameObject keyboardInfo;

	[SerializeField]
	public GameObject mobileInfo;

	[SerializeField]
	public Text ButtonText;

	[SerializeField]
	public InputController InputController;

	void Start()
	{
		keyboardInfo.SetActive(false);
		mobileInfo.SetActive(false);
	}

	void Update()
	{

	}

	public void ViewInfo()
	{
		// Both panels start hidden and activate starts false, so the first call shows the panel.
		SetVisible(!activate);
	}

	private void SetVisible(bool isActivate)
	{
		activate = isActivate;
		if (!InputController.isMobile)
		{
			keyboardInfo.SetActive(isActivate);
		}
		else
		{
			mobileInfo.SetActive(isActivate);
		}

		ButtonText.text = isActivate ? "CLOSE" : "SHOW";
	}

	private bool activate;
}
