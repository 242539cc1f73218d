/*
 * A component whose empty Start and Update do nothing at runtime.
 */
using UnityEngine;

using System.Security.Cryptography;

public class AndroidDRM : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
