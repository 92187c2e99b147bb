/*
 * Declares a Unity component whose Start and Update methods contain no code.
 */
using UnityEngine;

public class CharacterSelectionViewController : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
