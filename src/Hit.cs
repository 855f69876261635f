using UnityEngine;

/// <summary>
/// Marks the enemy's hit box.
/// </summary>
public class Hit : MonoBehaviour
{
}
