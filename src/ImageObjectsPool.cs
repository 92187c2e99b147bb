using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clones of one image, made up front under a parent and lent out in turn.
/// </summary>
public class ImageObjectsPool
{
    private Image prefab;
    private Transform parent;
    private Queue<Image> cachedObjects;

    public ImageObjectsPool(int size, Image prefab, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
        cachedObjects = new Queue<Image>();

        for (int i = 0; i < size; i++)
        {
            Image image = Object.Instantiate(prefab, parent);
            image.gameObject.SetActive(false);
            cachedObjects.Enqueue(image);
        }
    }

    /// <summary>
    /// An empty pool makes a new clone rather than failing.
    /// </summary>
    public Image GetCachedObject()
    {
        if (cachedObjects.Count == 0)
        {
            return Object.Instantiate(prefab, parent);
        }

        return cachedObjects.Dequeue();
    }

    public void AddToPool(Image image)
    {
        image.gameObject.SetActive(false);
        cachedObjects.Enqueue(image);
    }
}
