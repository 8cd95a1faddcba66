/*
 * Handles the local player's extras: it applies the saved mouse sensitivity at start, leaves the
 * room when kicked, and rebuilds the kick list from the room's players.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerOthers : Photon.MonoBehaviour
{
	public CanvasPlayer c_CanvasPlayer;

	void Start ()
	{
		// Remote copies return here and keep their default sensitivity.
		if (!photonView.isMine && !Manager.Instance.single)
			return;
		//Чувствительность мыши из настроек
		PlayerSetup s_PlayerSetup = GetComponent<PlayerSetup> ();
		if (ObscuredPrefs.HasKey ("Sensivity"))
			s_PlayerSetup.currentSensivity = ObscuredPrefs.GetFloat ("Sensivity");
		s_PlayerSetup.s_RigidibodyFPSController.mouseLook.XSensitivity = s_PlayerSetup.currentSensivity;
		s_PlayerSetup.s_RigidibodyFPSController.mouseLook.YSensitivity = s_PlayerSetup.currentSensivity;
	}

	[PunRPC]
	void KickPlayer (string playerName)
	{
		// The RPC goes to every copy, but only the kicked player's own copy, matched by name, acts
		// on it.
		if (!photonView.isMine || PhotonNetwork.playerName != playerName)
			return;
		StartCoroutine (LeaveRoomKicked ());
	}

	//Показываем сообщение, выходим из комнаты и возвращаемся в меню
	IEnumerator LeaveRoomKicked ()
	{
		c_CanvasPlayer.YouKicked.SetActive (true);
		yield return new WaitForSeconds (2f);
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		PhotonNetwork.LeaveRoom ();
		Application.LoadLevel (1);
	}

	//Список игроков комнаты: одна строка на игрока
	public void UpdatePlayerList ()
	{
		Transform list = c_CanvasPlayer.SpawnTranformKickPlayer.transform;
		// Destroy takes effect at the end of the frame, so the child count stays fixed while this
		// loop clears the old rows.
		for (int i = 0; i < list.childCount; i++)
			Destroy (list.GetChild (i).gameObject);
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			GameObject row = Instantiate (c_CanvasPlayer.KickPlayerObj);
			row.transform.SetParent (list);
			row.transform.localScale = Vector3.one;
			row.GetComponent<PlayerListFunction> ().pLayerName.text = player.name;
		}
	}
}
