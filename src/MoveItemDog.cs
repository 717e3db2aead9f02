using UnityEngine;

/// <summary>
/// The fetch game's screen: told when a game ends or is stopped.
/// </summary>
public class MoveItemDog : MonoBehaviour
{
    public GameObject[] ItemButtons;

    /// <summary>
    /// Gives the screen back: the item buttons show again.
    /// </summary>
    public void MoveItemEnd()
    {
        foreach (GameObject button in ItemButtons)
        {
            button.SetActive(true);
        }
    }
}
