/*
 * Holds Inspector-assigned containers for left, right and inactive players, plus arrays of left
 * and right player objects.
 */
using UnityEngine;
public class PlayerRefs : MonoBehaviour {
    public RectTransform leftPlayerContainer;
    public RectTransform rightPlayerContainer;
    public RectTransform inActivePlayersContainer;
    public GameObject[] leftPlayers;
    public GameObject[] rightPlayers;
}
