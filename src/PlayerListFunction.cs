/*
 * Acts on the player whose name this list row shows: it kicks them through an RPC, or passes money
 * or object text from the admin console on to that console for them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerListFunction : MonoBehaviour {

	public Text pLayerName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void KickPlayer(){
		// Since && binds before ||, an admin may kick anyone, while a master client may kick
		// anyone but its own owner name.
		if (PhotonNetwork.isMasterClient && Manager.Instance.PlayerSetup.photonView.owner.name != pLayerName.text || Manager.Instance.PlayerSetup.admin) {
			GameObject[] c_players = GameObject.FindGameObjectsWithTag ("Player");
			foreach (GameObject player in c_players) {
				if (pLayerName.text == player.GetComponent<PhotonView>().photonView.owner.name) {
					if(player.gameObject != null){
						player.GetComponent<PlayerSetup> ().photonView.RPC ("KickPlayer", PhotonTargets.All, pLayerName.text);
					}
				}
			}


			// The row is removed after the check passes, even when no tagged player matched the
			// name.
			Destroy (this.gameObject);
		}
	}

	public void GiveMoney(){
		if (Manager.Instance.PlayerSetup.s_PlayerAdminConsole.MoneyForPlayerText.text != string.Empty) {
			int cashAmt = int.Parse (Manager.Instance.PlayerSetup.s_PlayerAdminConsole.MoneyForPlayerText.text);
			Manager.Instance.PlayerSetup.s_PlayerAdminConsole.GiveMoney (cashAmt, pLayerName.text);
		} 
	}

	public void GiveVechile(){
		if (Manager.Instance.PlayerSetup.s_PlayerAdminConsole.ObjectForPlayerText.text != string.Empty) {
			string s_Object = Manager.Instance.PlayerSetup.s_PlayerAdminConsole.ObjectForPlayerText.text;
			Manager.Instance.PlayerSetup.s_PlayerAdminConsole.GiveVechile (s_Object, pLayerName.text);
		} 
	}
}
