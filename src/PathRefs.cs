/*
 * Holds inspector-assigned references for a path: patch transforms and images, prop containers,
 * and the hurdle and gem prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PathRefs : MonoBehaviour
{

    public Transform startPatch;
    public Transform[] patches;
    public Transform[] patchPropsContainer;
    public GameObject hurdlePrefab;
    public GameObject gemsPrefab;
    public Transform propsContainer;

    public Image[] PatchImages;
    public Image staticPatch;
}
