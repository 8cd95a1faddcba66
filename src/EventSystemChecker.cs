/*
 * On Awake, creates an EventSystem object with a force-activated StandaloneInputModule when the
 * scene has none, so that UI input can be received.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    void Awake()
    {
        if (!FindObjectOfType<EventSystem>()) 
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var standaloneInputModule = eventSystem.AddComponent<StandaloneInputModule>();
            standaloneInputModule.forceModuleActive = true;
        }
    }
}
