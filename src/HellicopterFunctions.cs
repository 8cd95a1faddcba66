using UnityEngine;
using BelvaLia.Controllers;
using ExitGames.Client.Photon;

public class HellicopterFunctions : Transport, IExplodable
{
    /// <summary>
    /// Контроллер
    /// </summary>
    [HideInInspector]
    public HelicopterPlayerController s_HelliController;
    /// <summary>
    /// Все источники звука
    /// </summary>
    public GameObject allSources;
    /// <summary>
    /// Позиция камеры
    /// </summary>
    public Vector3 CameraTransformPivot = new Vector3(0, 12, -30);

    protected override void Awake()
    {
        base.Awake();
        s_HelliController = GetComponent<HelicopterPlayerController>();
        s_HelliController.VisualiseAudioEffect();
        
    }
    /// <summary>
    /// Сесть или Выйти из вертолёта
    /// </summary>
    /// <param name="active">Активен</param>
    /// <param name="driver">Водитель</param>
    /// <param name="owner">Владелец</param>
    public override void SitDownOrQuitInCar(bool active, bool driver, GameObject owner)
    {
        base.SitDownOrQuitInCar(active, driver, owner);

        if (driver)
            s_HelliController.enabled = active;

        if (active)
        {

        }
        else
            s_HelliController.ExitHelicopter();
    }

    public void FixedUpdate()
    {

    }

    /// <summary>
    /// Взрыв
    /// </summary>
    public void Explode()
    {
        Destroy(gameObject);
    }
}
