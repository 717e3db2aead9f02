using UnityEngine;

/// <summary>
/// The reward box given for a watched video.
/// </summary>
public class ItemAction : MonoBehaviour
{
    public GameObject Box;
    public Animator BoxAni;

    /// <summary>
    /// Shows the box and starts its opening animation.
    /// </summary>
    public void OpenBox()
    {
        Box.SetActive(true);
        BoxAni.SetTrigger("Open");
    }
}
