/*
 * A marker component with one public flag, once, and no logic of its own, so any reading or
 * setting of it happens in other scripts.
 */
using UnityEngine;

public class ActivateAttack : MonoBehaviour
{
    public bool once;
}
