/*
 * Adds GameObject and MonoBehaviour extension methods: two Debug.Log helpers and GetComponent2.
 * GetComponent2 searches a GameObject's MonoBehaviours for one matching type T, so interface types
 * can be requested.
 */
using UnityEngine;

 static class  MyExtensions
{

    public static void ShowHellow(this GameObject gameobj)
    {
        Debug.Log("Hellow " );
    }

    public static void ShowHellow(this GameObject gameobj, string message)
    {
        Debug.Log(message);
    }


    public static T GetComponent2<T>(this GameObject obj) where T : class

    {
        MonoBehaviour[] monoBehaviorArray = obj.GetComponents<MonoBehaviour>();

        T target = null;

        // Returns the first match in GetComponents order, or null when none matches.
        foreach (var monoBehaviour in monoBehaviorArray)
        {
            if (monoBehaviour is T)
            {
                target = monoBehaviour as T;
                break;
            }
        }

        return target;
    }


    /// <summary>

    /// 通过Component(组件)调用

    /// </summary>

    public static T GetComponent2<T>(this MonoBehaviour behaviour) where T : class

    {
        // Delegates to the GameObject overload, using the GameObject this behaviour is attached
        // to.
        return GetComponent2<T>(behaviour.gameObject);
    }
}
