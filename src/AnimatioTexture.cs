/*
 * Animates a vehicle each frame: it scrolls the renderer's texture vertically, spins the rotor
 * about its local z axis at 500 degrees per second, and spins every wheel at 250 degrees per
 * second while the car is driven or occupied.
 */
using UnityEngine;

public class AnimatioTexture : MonoBehaviour
{
    public Renderer rend;

    float offset = 0f;
    public GameObject Rotor;
    public RCC_CarControllerV3 carController;
    public GameObject[] Whell;
    public CarFunction carFunction;
	public float speed = 5f;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();

    }

    // Update is called once per frame
    void Update()
    {
        if (rend != null)
        {


            offset += Time.deltaTime * speed;
            rend.material.mainTextureOffset = new Vector2(0, offset);


        }
        Rotor.transform.Rotate(0, 0, Time.deltaTime * 500);
       // With no car controller assigned, only the wheel spin is skipped.
       if(carController == null)
        {
            return;
        }
        if (carController.enabled == true || carFunction.b_PlayerInCar == true)
        {

            for (int i = 0; i < Whell.Length; i++)
            {
                Whell[i].transform.Rotate(0, 0, Time.deltaTime * 250);

            }
        }
    }
}
