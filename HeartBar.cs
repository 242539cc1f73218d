/*
 * A MonoBehaviour with no members, usable only as a marker component.
 */
using UnityEngine;

public class HeartBar : MonoBehaviour
{
}
