/*
 * Makes a screen alternate between two images. A coroutine started in Start swaps the texture of
 * the renderer's second material every four seconds and plays the attached sound each time.
 */
using UnityEngine;
using System.Collections;

public class ComputerChangeTexture : MonoBehaviour
{
    public Texture[] Textures;

    MeshRenderer meshRenderer;
    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        meshRenderer = GetComponent<MeshRenderer>();
        StartCoroutine(ComputerChange());
    }

    IEnumerator ComputerChange()
    {
        while (true)
        {
            yield return new WaitForSeconds(4f);
            // Needs at least two materials on the renderer and at least two entries in Textures.
            meshRenderer.materials[1].mainTexture = Textures[0];
            audioSource.Play();

            yield return new WaitForSeconds(4f);
            meshRenderer.materials[1].mainTexture = Textures[1];
            audioSource.Play();
        }
    }

}
