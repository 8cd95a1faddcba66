/*
 * Reloads the currently loaded scene when a 2D collider tagged "Player" enters this trigger. Any
 * other collider is ignored.
 */
using UnityEngine;

namespace UnityStandardAssets.Copy._2D
{
    public class Restarter : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag != "Player") return;
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
}
