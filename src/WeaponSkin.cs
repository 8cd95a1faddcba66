/*
 * Shop item data. ShopParamItems holds a price and display names, and weapon items also hold a
 * list of per-skin ShopParamItems. ChangeItemShop shows this item's price and car name.
 * ChangeWeaponShop shows the chosen skin's price, name and sprite, then enables both this object
 * and that skin's object.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

[System.Serializable]
public class CarShop
{
	public string NameCar;
}
[System.Serializable]
public class PlayerShop
{
	public string NamePrefab;
}
[System.Serializable]
public class WeaponShopSkin
{
	public ShopParamItems Weaponskin;
}
public class ShopParamItems : MonoBehaviour
{
	public CarShop CarShop;
	public PlayerShop PlayerShop;
	public ObscuredInt Price = 0;
	public WeaponShopSkin[] WeaponSkins;
	public Sprite WeaponSprite;

	public void ChangeItemShop(Shops shops, Text priceText, Text nameText = null)
	{
		priceText.text = string.Empty + Price;
		if (nameText != null)
			nameText.text = CarShop.NameCar;
		gameObject.SetActive(true);
	}

	public void ChangeWeaponShop(Shops shops, int  numberSkin,Text priceText, Text nameText = null)
	{
		 // numberSkin indexes WeaponSkins. Each entry is itself a ShopParamItems, so its own price
		 // and CarShop name are shown.
		 priceText.text = string.Empty + WeaponSkins[numberSkin].Weaponskin.Price;
		if (nameText != null)
			nameText.text = WeaponSkins[numberSkin].Weaponskin.CarShop.NameCar;
		shops.WeaponSprite.sprite = WeaponSkins[numberSkin].Weaponskin.WeaponSprite;
		gameObject.SetActive(true);

		Debug.Log(string.Empty+numberSkin);
		WeaponSkins[numberSkin].Weaponskin.gameObject.SetActive(true);
	}

	public void DisableSkin(int numberSkin)
	{
		gameObject.SetActive(false);
	}

	public ShopParamItems[] GetAllSkins()
	{
		// Returns a new array holding the skin items in list order, one per WeaponSkins entry.
		ShopParamItems[] SP = new ShopParamItems[WeaponSkins.Length];
		for (int i = 0; i < WeaponSkins.Length; ++i)
		{
			SP[i] = WeaponSkins[i].Weaponskin;
		}
		return SP;
	}
}
