/*
 * A serializable garment type that adds nothing to Garment.
 */
using System;
using UnityEngine;


[Serializable]
public class Pants : Garment
{
}
