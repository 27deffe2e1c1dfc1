/*
 * Gives each MonoBehaviour type T one shared instance through Instance, either by finding an
 * existing component or by creating a persistent GameObject for it.
 */
using UnityEngine;

/// <summary>
/// Singleton.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    static object _lock = new object();

    public static T Instance
    {
        get
        {
            // Once OnDestroy has run on any instance of this T, Instance returns null from then
            // on, so no new object is created during teardown.
            if (applicationIsQuitting)
            {
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    if(FindObjectsOfType(typeof(T)).Length>1)
                    {
                        return _instance;
                    }
                    if (_instance == null)
                    {
                        var singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T);  
                        DontDestroyOnLoad(singleton);
                    }
                }

                return _instance;
            }
        }
    }
    public void OnDestroy()
    {
        applicationIsQuitting = true;
    }

    private static bool applicationIsQuitting = false;
}
