/*
 * Keeps a networked object's pickup and kinematic state in step across Photon clients, and routes
 * vehicle enter and exit RPCs to the car or helicopter component chosen by the object's tag. Awake
 * resolves the tag-specific component. GetObject, DropObject and SetObjectKinematick change state
 * on the local side. OnPhotonSerializeView streams m_Take, m_ObjectIsKinematic and an optional
 * door value, and receivers reapply them to the Rigidbody through DataUpdate.
 */
using UnityEngine;
using System;

public class ItemFunctions : Photon.MonoBehaviour
{
    /// <summary>
    /// Имя объекта
    /// </summary>
    public string m_NameObject;
    /// <summary>
    /// Взять или кинуть предмет
    /// </summary>
    public bool m_Take;
    /// <summary>
    /// Относится ли к двери
    /// </summary>
    public bool m_ItDoor;
    /// <summary>
    /// Создавать ли кинетичный объект
    /// </summary>
    public bool m_ObjectIsKinematic;
    /// <summary>
    /// Компонент OpenDoor
    /// </summary>
    public OpenDoor s_OpenDoor;
    /// <summary>
    /// Компонент CarFunction
    /// </summary>
    public CarFunction s_CarFunct;
    /// <summary>
    /// Компонент HellicopterFunction
    /// </summary>
    public HellicopterFunctions s_HellicopterFunct;
    /// <summary>
    /// Rigibody
    /// </summary>
    public Rigidbody m_Rigidibody;
    /// <summary>
    /// Компонент SitDownItem
    /// </summary>
    public SitDownItem s_SitDownItem;
    public bool isBuild;
    public float deltaY;
    public Vector3 sizeSpawn;
    private void Awake()
    {
        // The Rigidbody is fetched whatever the tag, and every state method below writes to it
        // without a null check.
        m_Rigidibody = GetComponent<Rigidbody>();
        // The tag decides which vehicle reference gets filled; s_CarFunct and s_HellicopterFunct
        // stay unassigned for other tags.
        switch (gameObject.tag)
        {
            case "Item":
                // Item objects take m_NameObject as their scene name.
                name = m_NameObject;

                break;
            case "Car":
                s_CarFunct = GetComponent<CarFunction>();
                break;
            case "Helicopter":
                s_HellicopterFunct = GetComponent<HellicopterFunctions>();
                break;
            // Bike needs no component here, so the sit and exit RPCs do nothing for it.
            case "Bike":
                break;
            default:
                // Any tag other than these four stops initialisation with an exception.
                throw new Exception("unknown tag on " + gameObject.name);
        }

    }


    private void Update()
    {
        // Runs only in an online room after the local player is set up, and only for items.
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && Manager.Instance.PlayerSetup != null && gameObject.tag == "Item")
        {
            // Remote copies get rotation frozen every frame; the owner's copy keeps free rotation.
            if (!photonView.isMine)
                m_Rigidibody.freezeRotation = true;
        }
    }
    /// <summary>
    /// Сесть в транспорт
    /// </summary>
    [PunRPC]
    private void SitDownVechile(string playerName)
    {
        // The tag picks which component handles the seat, matching the reference filled in Awake.
        if (gameObject.tag == "Car")
            s_CarFunct.SitDownCar(playerName);
        if (gameObject.tag == "Helicopter")
            s_HellicopterFunct.SitDownCar(playerName);
    }
    /// <summary>
    /// Выйти с транспорта
    /// </summary>
    [PunRPC]
    private void ExitVechile(string playerName)
    {
        if (gameObject.tag == "Car")
            s_CarFunct.ExitCar(playerName);
        if (gameObject.tag == "Helicopter")
            s_HellicopterFunct.ExitCar(playerName);

    }
    /// <summary>
    /// Взять объект
    /// </summary>
    public void GetObject(GameObject owner)
    {
        // A held object floats until DropObject restores gravity.
        m_Take = true;
        m_Rigidibody.useGravity = false;
    }
    /// <summary>
    /// Отпустить объект
    /// </summary>
    public void DropObject()
    {
        m_Take = false;
        m_Rigidibody.useGravity = true;
    }
    [PunRPC]
    public void DropObjectWhenDisconect()
    {
        m_Take = false;
        s_CarFunct.b_PlayerInCar = false;
    }
    /// <summary>
    /// Установить создание кенетичного объекта
    /// </summary>
    public void SetObjectKinematick(bool active)
    {
        m_ObjectIsKinematic = active;
        m_Rigidibody.isKinematic = active;
    }
    /// <summary>
    /// Обновление данных
    /// </summary>
    public void DataUpdate()
    {
        // Applies the synced flags to physics: gravity is off while held, and kinematic mirrors
        // m_ObjectIsKinematic.
        m_Rigidibody.isKinematic = m_ObjectIsKinematic;
        if (m_Take)
        {
            m_Rigidibody.useGravity = false;
        }
        else
            m_Rigidibody.useGravity = true;


        if (m_ObjectIsKinematic)
            m_Rigidibody.isKinematic = true;
        else
            m_Rigidibody.isKinematic = false;
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Values are read in the same order they are written, so any new field must be added at
        // the same place in both branches.
        if (stream.isWriting)
        {
            stream.SendNext(m_Take);
            stream.SendNext(m_ObjectIsKinematic);

            // The door value is sent only when s_OpenDoor is set on the sender and read only when
            // set on the receiver, so both copies must agree on it.
            if (s_OpenDoor != null)
                stream.SendNext(s_OpenDoor.OpenOrCloseDoor_int);
        }
        else
        {
            m_Take = (bool)stream.ReceiveNext();
            m_ObjectIsKinematic = (bool)stream.ReceiveNext();
            if (s_OpenDoor != null)
                s_OpenDoor.OpenOrCloseDoor_int = (int)stream.ReceiveNext();

            // Received flags reach the Rigidbody only through this call.
            DataUpdate();
        }
    }

    private void OnDisable()
    {
        if (gameObject.tag == "Item")
        {
            if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
            {
                // The item score is changed only when online; offline disabling leaves it alone.
                RoomPropertyFunction.RemoveItemScore();
            }
        }
    }

    private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (gameObject.tag == "Item")
        {

            // Only the owning client clears the held flag; it then reaches others through
            // serialization.
            if (photonView.isMine)
            {
                if (gameObject != null)
                    m_Take = false;
            }
        }
    }
}
