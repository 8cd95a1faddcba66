/*
 * Lets an admin hand coins or a vehicle unlock to a player by name. The grant is applied directly
 * in single play or when the name is the admin's own. Otherwise it goes out as an RPC. Coins are
 * added to the saved "Coins" value, and a vehicle is marked by saving 1 under its object name.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerAdminConsole : Photon.MonoBehaviour
{
	public Text MoneyForPlayerText;
	public Text ObjectForPlayerText;

	//Строить можно всегда в одиночной игре, онлайн - если разрешено в комнате
	public bool b_build
	{
		get { return Manager.Instance.single || RoomPropertyFunction.GetBuilding (); }
	}

	//Выдавать деньги и транспорт может только админ
	public void GiveMoney (int amount, string playerName)
	{
		if (!Manager.Instance.PlayerSetup.admin)
			return;
		if (Manager.Instance.single || playerName == PhotonNetwork.playerName)
			AddMoney (amount);
		else
			PlayerRPC (playerName, "AddMoney", amount);
	}

	public void GiveVechile (string objectName, string playerName)
	{
		if (!Manager.Instance.PlayerSetup.admin)
			return;
		if (Manager.Instance.single || playerName == PhotonNetwork.playerName)
			AddVechile (objectName);
		else
			PlayerRPC (playerName, "AddVechile", objectName);
	}

	//RPC на объекте игрока с этим именем, выполнит его владелец
	void PlayerRPC (string playerName, string rpcName, object value)
	{
		foreach (GameObject player in GameObject.FindGameObjectsWithTag ("Player"))
		{
			PhotonView view = player.GetComponent<PhotonView> ();
			// Stops at the first player object whose owner has this name; if none matches, nothing
			// is sent.
			if (view.owner.name == playerName)
			{
				view.RPC (rpcName, PhotonTargets.All, value);
				return;
			}
		}
	}

	[PunRPC]
	void AddMoney (int amount)
	{
		// The RPC reaches every client, so this check lets only the owner's copy change its own
		// saved data.
		if (!photonView.isMine && !Manager.Instance.single)
			return;
		ObscuredPrefs.SetInt ("Coins", ObscuredPrefs.GetInt ("Coins") + amount);
	}

	[PunRPC]
	void AddVechile (string objectName)
	{
		if (!photonView.isMine && !Manager.Instance.single)
			return;
		PlayerPrefs.SetInt (objectName, 1);
	}
}
