/*
 * Manages the rider shown on a networked bike. On wake it creates a skins prefab under SpawnSkin,
 * gives it the bike animation, and shows the skin chosen by index. When a player sits down or
 * leaves, the driver flag turns BikeControl on or off, and the skin index is copied from the
 * owner's PlayerSetup before SetSkin runs again. Over Photon, the skin index and the wheel
 * rotation are sent in that order and read back in the same order. Receiving the rotation goes
 * through the RotateWheel setter, which also passes it to BikeControl.
 */
using UnityEngine;

public class BikeFunction : Transport
{
    [HideInInspector]
    public BikeControl BikeController;

    public int currentPlayerSkin;
    public Animator PlayerAnimator;
    float rotateWheel;

    /// <summary>
    /// Setting this property also calls BikeControl.SerialiseWheelRotate, so values received from
    /// the network reach the controller. BikeController must already be assigned, which Awake does.
    /// </summary>
    public float RotateWheel
    {
        set
        {
            rotateWheel = value;
            BikeController.SerialiseWheelRotate(rotateWheel);
        }
        get { return rotateWheel; }
    }

    public GameObject[] PlayerSkins;
    public GameObject PrefabPlayerSkins;

    public Vector3 CameraTransformPivot = Vector3.zero;

    public GameObject SpawnSkin;
    public BikeAnimation BikeAnimation;

    public GameObject allSources;

    public string SerialiseAnim;

    protected override void Awake()
    {
        base.Awake();
        BikeController = GetComponent<BikeControl>();

        GameObject playerSkin = Instantiate(PrefabPlayerSkins, transform.position, Quaternion.identity);

        PlayerSkins playerSkinsBike = playerSkin.GetComponent<PlayerSkins>();

        // Parenting the skin and then zeroing its local position and rotation snaps it onto the
        // SpawnSkin anchor, wherever it was instantiated.
        playerSkin.transform.SetParent(SpawnSkin.transform);
        playerSkin.transform.localPosition = Vector3.zero;
        playerSkin.transform.localRotation = Quaternion.identity;


        playerSkinsBike.SetBikeAnimation(BikeAnimation, this);
        SetSkin(currentPlayerSkin);

    }

    public override void SitDownOrQuitInCar(bool active, bool driver, GameObject owner)
    {
        base.SitDownOrQuitInCar(active, driver, owner);

        if (driver)
        {
            BikeController.enabled = active;
        }

        // Without an owner the previous skin index is kept.
        if (owner != null)
        {
            currentPlayerSkin = owner.GetComponent<PlayerSetup>().currentSkinsPlayer;
        }

        SetSkin(currentPlayerSkin);
    }


    public void Explode()
    {
        Destroy(gameObject);
    }

    public void SetSkin(int numberSkin)
    {
        // Every skin is hidden first. One is shown again only while b_PlayerInCar is true, so an
        // empty seat shows no rider. numberSkin must be a valid index into PlayerSkins.
        for (int i = 0; i < PlayerSkins.Length; i++)
        {
            if (PlayerSkins[i].activeSelf)
            {
                PlayerSkins[i].SetActive(false);
            }
        }

        if (b_PlayerInCar)
        {
            PlayerSkins[numberSkin].SetActive(true);
            PlayerAnimator = PlayerSkins[numberSkin].GetComponent<Animator>();
        }
    }

public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
{
    base.OnPhotonSerializeView(stream, info);

    if (stream.isWriting)
    {
        stream.SendNext(currentPlayerSkin);
            stream.SendNext(RotateWheel);
    }
    else
    {
        // Reads must follow the write order above: the int skin index first, then the float wheel
        // rotation.
        currentPlayerSkin = (int)stream.ReceiveNext();
            RotateWheel = (float)stream.ReceiveNext();

        SetSkin(currentPlayerSkin);
    }
}
}
