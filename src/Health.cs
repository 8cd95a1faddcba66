/*
 * A networked health component: Awake fills HP, and the TakeDamage RPC spawns a hit effect,
 * subtracts the damage, refreshes the UI and calls the virtual OnDeath hook, which subclasses
 * override along with SetSlid.
 */
using UnityEngine;

public class Health : Photon.MonoBehaviour
{

    public float maxHP;
    public float currentHP;
    public bool isDead;
    public GameObject DeadEffect;


    public virtual void Awake()
    {
        Debug.Log("DSA");
        // Online, only the owning client sets the starting HP; offline or outside a room, every
        // instance does.
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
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

    [PunRPC]
    public virtual void TakeDamage(float amount, Vector3 blood_point)
    {
        // The effect is spawned only while the object is still alive, and it is destroyed after 3
        // seconds.
        if (currentHP > 0 && !isDead)
        {
            var buff = Instantiate(DeadEffect, blood_point, transform.rotation);
            Destroy(buff, 3f);
        }

        currentHP -= amount;

        if ((photonView.isMine || Manager.Instance.single) && gameObject.tag == "Player")
        {
            SetSlider();
        }
        else
            if (Manager.Instance.PlayerSetup.m_InCar)
            {
                SetSlid();
            }

        // OnDeath runs when this hit leaves HP at or below zero while isDead is false.
        if (currentHP <= 0 && !isDead)
            OnDeath();
    }

    public virtual void OnDeath()
    {
    }

    public virtual void SetSlid()
    {

    }
    public void SetSlider()
    {
        if (Manager.Instance.PlayerSetup.HpPlayerSlider == null) return;
        Manager.Instance.PlayerSetup.HpPlayerSlider.maxValue = (maxHP);
            Manager.Instance.PlayerSetup.HpPlayerSlider.value = currentHP;
        // With maxHP 100 and currentHP 75, the slider shows 75 of 100 and the text reads "75 HP".
        Manager.Instance.PlayerSetup.TextHpPlayer.text = string.Empty + currentHP.ToString() + " HP";

    }
}
