/*
 * Extends Health for the player. It links the collider and PlayerSetup, runs the death sequence
 * and syncs health over Photon. OnDeath disables the collider on every client, but only the owner
 * swaps cameras, frees the cursor and plays a random death animation. OnPhotonSerializeView writes
 * currentHP and then isDead, and reads them back in the same order. SetOther then sets the
 * collider to match isDead.
 */
using UnityEngine;

public class PlayerHealth : Health {

    public Camera CameraDead;   
    private Animator anim;   
    private PlayerSetup PlayerSetup;
    private CapsuleCollider CapsuleCollider;
    public bool immortality;    
    public override void Awake()
    {
        base.Awake();
        CapsuleCollider = GetComponent<CapsuleCollider>();
        PlayerSetup = GetComponent<PlayerSetup>();
    }
    void Start ()
    {       
        anim = PlayerSetup.anim;
        if (PlayerSetup.admin && immortality)
        {
            // Start runs after Awake, so PlayerSetup is already set. The immortal admin gets a
            // huge HP value rather than being excluded from damage.
            currentHP = 100000000000000f;
        }
    }

    public override void OnDeath()
    {     
        isDead = true;       
        CapsuleCollider.enabled = false;        
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && photonView.isMine == false)
        {
            return;
        }
        PlayerSetup.DeadOut();       
        PlayerSetup.s_RigidibodyFPSController.enabled = false;
        PlayerSetup.s_RigidibodyFPSController.cam.transform.localRotation = Quaternion.identity;
        PlayerSetup.m_Rigidbody.isKinematic = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // The integer Random.Range excludes its maximum, so deathType is 1 or 2.
        int deathType = Random.Range(1, 3);        
        PlayerSetup.m_Camera.enabled = false;
        CameraDead.enabled = true;
        anim.SetInteger("WeaponType_int", 0);               
        anim.SetInteger("DeathType_int", deathType);
        anim.SetBool("Death_b", true);        
        PlayerSetup.Dead();

    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            Debug.Log(gameObject.name + "Write");
            stream.SendNext(currentHP);
            stream.SendNext(isDead);
        }
        else
        {
            Debug.Log(gameObject.name + "Read");           
            currentHP = (float)stream.ReceiveNext();
            isDead = (bool)stream.ReceiveNext();
            SetOther();
        }
    }

    public void SetOther()
    {        
        if (isDead == true)
        {            
            CapsuleCollider.enabled = false;
        }
        else if (isDead == false)
        {            
            CapsuleCollider.enabled = true;
        }
        
    }
}
