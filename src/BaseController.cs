using UnityEngine;

/// <summary>
/// What ViewController calls on every view controller.
/// </summary>
public interface BaseController
{
    void Open(GameObject obj, object viewModel = null);
    void Close();
}
