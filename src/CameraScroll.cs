using UnityEngine;
using UnityEngine.UI;

public class CameraScroll: MonoBehaviour
{
    public Slider speedSlider;

    public float moveSpeed = 0.5f;//скорость перемещения

    void Start()
    {
        speedSlider.onValueChanged.AddListener((a)=>ChangeSpeed());
    }

    void Update()
    {
        transform.Translate(Vector3.left * (Time.deltaTime * moveSpeed));//"едем" влево
        if (transform.position.x > 110) transform.position = new Vector3(0, transform.position.y, transform.position.z);//если объект зашел за границу, переносим его в x = 0
    }

	void ChangeSpeed()
	{
		moveSpeed = speedSlider.value;
	}
}
