using UnityEngine;

/// <summary>
/// One pet's item in the selection grid; index is the pet's number in "StateDog_" + index.
/// </summary>
public class DogStoreItem : MonoBehaviour
{
    public int index;

    /// <summary>
    /// Shows the item when the pet is owned (state 1), hides it otherwise.
    /// </summary>
    public void UpdateUIState()
    {
        gameObject.SetActive(PlayerPrefs.GetInt("StateDog_" + index, 0) == 1);
    }
}
