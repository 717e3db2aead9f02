using UnityEngine;

/// <summary>
/// A panel that is shown and hidden.
/// </summary>
public class PanelAnim : MonoBehaviour
{
    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }
}
