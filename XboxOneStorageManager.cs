/*
 * An empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using System.Xml.Serialization;

public class XboxOneStorageManager : MonoBehaviour
{
}
