using UnityEngine;

/// <summary>
/// Marks the tiger: it sits beside the tiger's Animal, which PlayerExploreUI finds through it.
/// </summary>
public class ChangeMaterials : MonoBehaviour
{
}
