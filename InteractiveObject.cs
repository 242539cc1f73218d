/*
 * Serializable component exposing one GameObject, interactiveTextPoint, assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class InteractiveObject : MonoBehaviour
{
    public GameObject interactiveTextPoint;
}
