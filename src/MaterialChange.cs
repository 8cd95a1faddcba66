/*
 * On start, replaces this object's material with a new Unlit/Texture material that keeps the old
 * first material's main texture. The skinned mesh renderer is used if present, otherwise the plain
 * mesh renderer.
 */
using UnityEngine;

public class MaterialChange : MonoBehaviour
{
    void Start()
    {
        SkinnedMeshRenderer skin = GetComponent<SkinnedMeshRenderer>();
        MeshRenderer mesh = GetComponent<MeshRenderer>();

        Material newMat = new Material(Shader.Find("Unlit/Texture"));
        Texture t = skin != null ? skin.materials[0].mainTexture : mesh.materials[0].mainTexture;

        newMat.mainTexture = t;

        if (skin != null)
            skin.material = newMat;
        else mesh.material = newMat;
    }
    void Update()
    {

    }
}
