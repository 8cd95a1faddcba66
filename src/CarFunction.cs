using UnityEngine;

public class CarFunction : Transport, IExplodable
{
	RCC_CarControllerV3 carController;
	//Позиция камеры
	public Vector3 CameraTransformPivot = new Vector3(0, 3, -8);

	protected override void Awake()
	{
		base.Awake();
		carController = GetComponent<RCC_CarControllerV3>();
	}

	//Сесть или выйти из машины: управление только у водителя
	public override void SitDownOrQuitInCar(bool active, bool driver, GameObject owner)
	{
		base.SitDownOrQuitInCar(active, driver, owner);
		if (driver)
			carController.enabled = active;
	}

	//Взрыв
	public void Explode()
	{
		Destroy(gameObject);
	}
}
