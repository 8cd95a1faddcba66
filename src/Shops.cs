/*
 * Runs the car and character shop on stored preferences. Coins holds the balance, each item's
 * NamePrefab key is set to 1 once the item is bought, and CurrentPlayer holds the chosen
 * character. OnAwake reads that choice and must come before OnLoadSkin and OnStart, which show the
 * model and fill the texts. The change methods cycle a wrapping index, show only the current model
 * and refresh its price and buttons. Buying deducts the price when the balance covers it, and
 * two-second notices answer repeat purchases or selecting an unowned character.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

/// <summary>
/// One car offer; NamePrefab doubles as the preference key that marks the car as owned.
/// </summary>
[Serializable]
public class Cars
{
    public string NamePrefab;
    public GameObject Car;
    public int Price;
    public string NameCar;
}
[Serializable]
public class PlayersShop
{
    public string NamePrefab;
    public GameObject Player;
    public int Price;
}


public class Shops : MonoBehaviour {

    public Cars[] m_ShopCars;
    public PlayersShop[] m_PlayerShop;

    public Text m_pricePlayer;
    public Text m_priceCar;
    public Text m_MyCoins;
    public Text m_NameCar;
    int currentCar = 0;
    int currentPlayer = 0;

    public GameObject YouHaveCar;

    public GameObject YouDontHaveThisPlayer;

    public InputField i_InputKeyCode;

    public Image AcceptPlayerIM;

    public GameObject ButonBuy;
    public GameObject ButonAccept;

    /// <summary>
    /// The character actually selected, while currentPlayer is only the one on display and may
    /// differ while browsing.
    /// </summary>
    int takeCurrentPlayer;

    public Image WeaponSprite;

    public void OnAwake()
    {
        if (PlayerPrefs.HasKey("CurrentPlayer"))
        {
            currentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
        }
        takeCurrentPlayer = currentPlayer;
    }

    public void OnLoadSkin()
    {
        for (int i = 0; i < m_PlayerShop.Length; i++)
        {
            // Only the displayed character's model is left active.
            m_PlayerShop[i].Player.SetActive(i == currentPlayer);
        }
    }

	// Use this for initialization
	public void OnStart ()
    {
        m_priceCar.text = m_ShopCars[currentCar].Price.ToString();
        m_pricePlayer.text = m_PlayerShop[currentPlayer].Price.ToString();

        if (PlayerPrefs.HasKey("Coins"))
        {
            m_MyCoins.text = PlayerPrefs.GetInt("Coins").ToString();
        }
        else
        {
            m_MyCoins.text = "0";
        }

        if (PlayerPrefs.HasKey("CurrentPlayer"))
        {
            takeCurrentPlayer =  PlayerPrefs.GetInt("CurrentPlayer");
        }
        else
        {
            PlayerPrefs.SetInt("CurrentPlayer", 0);
            takeCurrentPlayer = 0;
        }
        // The buy and accept buttons follow ownership of the displayed character; a key stored
        // with a value other than 1 leaves them as they were.
        if (PlayerPrefs.HasKey(m_PlayerShop[currentPlayer].NamePrefab))
        {
            if(PlayerPrefs.GetInt(m_PlayerShop[currentPlayer].NamePrefab) == 1)
            {
                ButonBuy.SetActive(false);
                ButonAccept.SetActive(true);

            }
        }
        else
        {
            ButonAccept.SetActive(false);
            ButonBuy.SetActive(true);
        }

        // The check image marks whether the displayed character is the selected one.
        if(takeCurrentPlayer == currentPlayer)
        {
            AcceptPlayerIM.enabled = true;
        }
        else
        {
            AcceptPlayerIM.enabled = false;
        }
    }

    /// <summary>
    /// The index wraps at both ends, e.g. with 5 cars LR 1 from index 4 gives 0 and LR -1 from
    /// index 0 gives 4.
    /// </summary>
    public void ShopCarsChange(int LR)
    {
        m_ShopCars[currentCar].Car.SetActive(false);

        currentCar += LR;
        if (currentCar > m_ShopCars.Length - 1)
        {
            currentCar = 0;
        }
        else if (currentCar < 0)
        {
            currentCar = m_ShopCars.Length - 1;
        }

        m_ShopCars[currentCar].Car.SetActive(true);
        m_NameCar.text = m_ShopCars[currentCar].NameCar;
        m_priceCar.text = m_ShopCars[currentCar].Price.ToString();
        
    }

    public void BuyCar()
    {

        // An owned car shows the notice. Otherwise the car is bought only when Coins exists and
        // covers the price, e.g. 1000 coins and a price of 300 leave 700; with too few coins
        // nothing happens.
        if(PlayerPrefs.HasKey(m_ShopCars[currentCar].NamePrefab))
        {
            if (PlayerPrefs.GetInt(m_ShopCars[currentCar].NamePrefab) == 1)
            {
                // Stopping first restarts the two-second timer when the button is pressed again.
                StopCoroutine("IEYouHaveCar");
                StartCoroutine("IEYouHaveCar");
                return;
            }
        }
        else if (PlayerPrefs.HasKey("Coins"))
        {
            if (PlayerPrefs.GetInt("Coins") >= m_ShopCars[currentCar].Price)
            {
                int minusCoins = PlayerPrefs.GetInt("Coins") - m_ShopCars[currentCar].Price;
                PlayerPrefs.SetInt(m_ShopCars[currentCar].NamePrefab, 1);
                PlayerPrefs.SetInt("Coins", minusCoins);
                m_MyCoins.text = PlayerPrefs.GetInt("Coins").ToString();
            }
        }
    }
    IEnumerator IEYouHaveCar()
    {
        YouHaveCar.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        YouHaveCar.SetActive(false);
    }

    public void EnterKeyCode()
    {
        // A recognised code either unlocks the car keyed Car20, or sets the ADMIN flag and the
        // balance to 3000000; the field is cleared on a match.
        if (i_InputKeyCode.text == "PROMO_CODE_PLACEHOLDER")
        {
            PlayerPrefs.SetInt("Car20", 1);
            i_InputKeyCode.text = string.Empty;

        }

        if (i_InputKeyCode.text == "ADMIN_CODE_PLACEHOLDER")
        {
            PlayerPrefs.SetInt("ADMIN", 1);
            PlayerPrefs.SetInt("Coins", 3000000);
            m_MyCoins.text = PlayerPrefs.GetInt("Coins").ToString();
            i_InputKeyCode.text = string.Empty;

        }
    }
    public void ShopPlayersChange(int LR)
    {
        m_PlayerShop[currentPlayer].Player.SetActive(false);

        currentPlayer += LR;
        if (currentPlayer > m_PlayerShop.Length - 1)
        {
            currentPlayer = 0;
        }
        else if (currentPlayer < 0)
        {
            currentPlayer = m_PlayerShop.Length - 1;
        }

        if (takeCurrentPlayer == currentPlayer)
        {
            AcceptPlayerIM.enabled = true;
        }
        else
        {
            AcceptPlayerIM.enabled = false;
        }

        if (PlayerPrefs.HasKey(m_PlayerShop[currentPlayer].NamePrefab))
        {
            if (PlayerPrefs.GetInt(m_PlayerShop[currentPlayer].NamePrefab) == 1)
            {
                ButonBuy.SetActive(false);
                ButonAccept.SetActive(true);

            }
        }
        else
        {
            ButonAccept.SetActive(false);
            ButonBuy.SetActive(true);
        }

        m_PlayerShop[currentPlayer].Player.SetActive(true);

        m_pricePlayer.text = m_PlayerShop[currentPlayer].Price.ToString();



    }

    /// <summary>
    /// Works like BuyCar, but a purchase also selects the new character at once; the owned notice
    /// reuses the car message.
    /// </summary>
    public void BuyPlayer()
    {
        if (PlayerPrefs.HasKey(m_PlayerShop[currentPlayer].NamePrefab))
        {
            if (PlayerPrefs.GetInt(m_PlayerShop[currentPlayer].NamePrefab)  == 1)
            {
                StopCoroutine("IEYouHaveCar");
                StartCoroutine("IEYouHaveCar");
                return;
            }
        }
        else if (PlayerPrefs.HasKey("Coins"))
        {
            if (PlayerPrefs.GetInt("Coins") >= m_PlayerShop[currentPlayer].Price)
            {
                int minusCoins = PlayerPrefs.GetInt("Coins") - m_PlayerShop[currentPlayer].Price;
                PlayerPrefs.SetInt(m_PlayerShop[currentPlayer].NamePrefab, 1);
                PlayerPrefs.SetInt("Coins", minusCoins);
                PlayerPrefs.SetInt("CurrentPlayer", currentPlayer);
                takeCurrentPlayer = currentPlayer;
                AcceptPlayerIM.enabled = true;
                m_MyCoins.text = PlayerPrefs.GetInt("Coins").ToString();
            }
        }
    }

    /// <summary>
    /// Only an owned character can be selected; one with no ownership key shows the not-owned
    /// notice for two seconds.
    /// </summary>
    public void AcceptPlayer()
    {
        if (PlayerPrefs.HasKey(m_PlayerShop[currentPlayer].NamePrefab))
        {
            if (PlayerPrefs.GetInt(m_PlayerShop[currentPlayer].NamePrefab) == 1)
            {
                PlayerPrefs.SetInt("CurrentPlayer", currentPlayer);
                AcceptPlayerIM.enabled = true;
                takeCurrentPlayer = currentPlayer;

            }
        }
        else
        {
            StopCoroutine("IEYouDontHaveThisPlayer");
            StartCoroutine("IEYouDontHaveThisPlayer");
        }
    }

    IEnumerator IEYouDontHaveThisPlayer()
    {
        YouDontHaveThisPlayer.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        YouDontHaveThisPlayer.SetActive(false);
    }
}
