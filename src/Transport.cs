using UnityEngine;
using System.Collections.Generic;

public class Transport : TransportHealth
{
	//Tham chiếu tới item function
	protected ItemFunctions ItemFunctions;
    /// <summary>
    /// Số người có thể ngồi trong xe. >=1
    /// </summary>
    public int maxPlayersInCar;
    /// <summary>
    /// Biến bool kiểm tra player đã ngồi trên xe hay chưa
    /// </summary>
    public bool b_PlayerInCar;
    /// <summary>
    /// Mảng các tên người trên xe.
    /// </summary>
    public List<string> playerInCar;
    public bool ObjectIsKinematic;
    public GameObject playerOwner;
    /// <summary>
    /// Rigidbody
    /// </summary>
    public Rigidbody Rigidibody;
    /// <summary>
    /// Khởi tạo
    /// </summary>
    protected virtual void Awake()
    {
        ItemFunctions = GetComponent<ItemFunctions>();
        // An empty string marks a free seat. The list must hold at least maxPlayersInCar entries
        // because the seat loops index up to that bound.
        for (int i = 0; i < maxPlayersInCar; i++)
        {
            playerInCar.Add("");
        }
        Rigidibody = GetComponent<Rigidbody>();
        if (PhotonNetwork.room != null)
        {
            if (!PhotonNetwork.offlineMode)
            {
                if (photonView.isMine)
                {
                    currentHP = maxHP;
                }
            }
            else
            {
                currentHP = maxHP;
            }
        }
        else
        {
            currentHP = maxHP;
        }
    }
    void Start()
    {
        Debug.Log("CARSTART");
    }
    void Update()
    {
    }
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            //Data gửi
            stream.SendNext(b_PlayerInCar);
            stream.SendNext(currentHP);
            stream.SendNext(isDead);
            // No seat count is sent, so both sides must have the same number of seats. The reader
            // must read values in exactly this order.
            for (int i = 0; i < playerInCar.Count; i++)
            {
                stream.SendNext(playerInCar[i]);
            }
        }
        else
        {
            //Data nhận
            b_PlayerInCar = (bool)stream.ReceiveNext();
            // Non-owners take health from the stream because Awake sets it only on the owner in an
            // online room.
            currentHP = (float)stream.ReceiveNext();
            isDead = (bool)stream.ReceiveNext();
            for (int i = 0; i < playerInCar.Count; i++)
            {
                playerInCar[i] = (string)stream.ReceiveNext();
            }
            if (b_PlayerInCar)
            {
                Rigidibody.isKinematic = true;
            }
        }
    }
    /// <summary>
    /// Player ngồi lên xe
    /// </summary>
    public virtual void SitDownOrQuitInCar(bool active,bool driver,GameObject owner)
    {
        b_PlayerInCar = active;
        if (active)
        {
            SetSlider();
        }
        playerOwner = owner;
    }
    /// <summary>
    /// Player ngồi lên các vị trí trên xe
    /// </summary>
    public void SitDownCar(string playerName)
    {
        // Does nothing if the player is already seated or every seat is taken.
        if (!playerInCar.Contains(playerName))
        {
            for (int index = 0; index < maxPlayersInCar; index++)
            {
                if (playerInCar[index] == "")
                {
                    playerInCar[index] = playerName;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Xuống xe
    /// </summary>
    public void ExitCar(string playerName)
    {
        if (playerInCar.Contains(playerName))
        {
            for (int index = 0; index < maxPlayersInCar; index++)
            {
                if (playerInCar[index] == playerName)
                {
                    playerInCar[index] = "";
                    break;
                }
            }
        }
        SortPlayer();
        // Once the seats are sorted, the local player asks for ownership if they are now in slot
        // 0. When they are not the driver, OwnerShip does nothing.
        OwnerShip(CarDriver());
    }
    /// <summary>
    /// Sắp xếp lại tên player
    /// </summary>
    public void SortPlayer()
    {
        string tempName = "";
        // Each pass moves every empty seat one place toward the end, and Count passes are enough
        // to finish. For example, ["", "B", "C"] becomes ["B", "C", ""], so the first seated
        // player ends up in slot 0 as the driver.
        for (int vongwhile = 0; vongwhile < playerInCar.Count; vongwhile++)
        {
            for (int i = 0; i < playerInCar.Count-1; i++)
            {
                if (playerInCar[i] == "")
                {
                    tempName = playerInCar[i + 1];
                    playerInCar[i + 1]= playerInCar[i];
                    playerInCar[i] = tempName;
                }
            }
        }
    }
    /// <summary>
    /// Nếu player trong vị trí 0 ( Player lái xe) thì nó false so với ngược lại
    /// </summary>
    void OwnerShip(bool active)
    {
        if (active)
        {
            if (!photonView.isMine)
            {
                photonView.RequestOwnership();
            }
            ItemFunctions.m_Take = active;
            b_PlayerInCar = active;
        }
    }
    /// <summary>
    /// Kiểm tra có phai là người lái xe không
    /// </summary>
    public bool CarDriver()
    {
        // The Count check covers a car with no seats, where reading slot 0 would throw.
        if (playerInCar.Count > 0 && playerInCar[0] == PhotonNetwork.playerName)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Tổng player có trên xe hiện tại
    /// </summary>
    public int PlayerInVechileCurrent()
    {
        int countplayer = 0;
        foreach (string items in playerInCar)
        {
            if (items != "")
            {
                countplayer++;
            }
        }
        return countplayer;
    }
    /// <summary>
    /// Hàm xóa tên người chơi trong xe nếu trường hợp ngắt kết nối
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (playerInCar.Contains(otherPlayer.name))
        {
            for (int index = 0; index < maxPlayersInCar; index++)
            {
                if (playerInCar[index] == otherPlayer.name)
                {
                    playerInCar[index] = "";
                    // Slot 0 is the driver, so losing that player leaves the car without a driver.
                    if (index == 0)
                    {
                        b_PlayerInCar = false;
                    }
                    break;
                }
            }
        }
        if (photonView.isMine && gameObject != null)
        {
            ItemFunctions.m_Take = false;
            b_PlayerInCar = false;
        }
        
        SortPlayer();
        OwnerShip( CarDriver());
    }
    void OnDisable()
    {
        Debug.Log("OnDisable Car ");
        if (playerOwner != null)
        {
            // Passes the car's current velocity to the player who owns it.
            playerOwner.GetComponent<PlayerSetup>().OutWithCar(this.gameObject, Rigidibody.velocity);
        }
    }
    public override void SetSlid()
    {
        if (playerOwner != null)
        {
            SetSlider();
        }
    }
}
