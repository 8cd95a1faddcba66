using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets._2D
{
    /// <summary>
    /// This script cycles through an array of game objects, activating one at a time.
    /// NextCamera() switches to the next object and shows its name in the text field.
    /// </summary>
    public class CameraSwitch : MonoBehaviour
    {
        public GameObject[] objects; // Array of objects corresponding to a given camera.
        public Text text;
        private int m_CurrentActiveObject;   // Index into objects, so we can remember which is active.

        /// <summary>
        /// Only the label is set here. Active states stay as they are, and the index starts at 0.
        /// </summary>
        private void OnEnable()
        {
            text.text = objects[m_CurrentActiveObject].name;
        }

        /// <summary>
        /// Wraps around, so with three objects index 2 advances to 0. Exactly one object is left
        /// active.
        /// </summary>
        public void NextCamera() { 
            // Calculate the next active object based on the current active object.
            int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].SetActive(i == nextactiveobject);
            }

            m_CurrentActiveObject = nextactiveobject;
            text.text = objects[m_CurrentActiveObject].name;
        }
    }
}
