/*
 * Declares a Unity component that has no fields, methods or behavior.
 */
using UnityEngine;

public class XboxOneUsersManager : MonoBehaviour
{
}
