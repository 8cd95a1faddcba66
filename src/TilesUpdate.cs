/*
 * Scrolls the renderer's main texture vertically by speed offset units per second, accumulated
 * across frames.
 */
using UnityEngine;

public class TilesUpdate : MonoBehaviour
{
    private Renderer rend;
    private float offset;
    public float speed = 5.0f;
    void Start()
    {
        rend = GetComponent<Renderer>();     
    }

    void Update()
    {
        offset += Time.deltaTime*speed;
        rend.material.mainTextureOffset = new Vector2(0, offset);
    }
}
