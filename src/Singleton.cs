using UnityEngine;

/// <summary>
/// Instance finds the scene's object of this type, or makes one. A destroyed instance compares
/// equal to null, so it is found or made again after a scene reload.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
