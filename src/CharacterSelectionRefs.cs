/*
 * Declares a Unity component with empty Start and Update callbacks and no fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectionRefs : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
