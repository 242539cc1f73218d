/*
 * Holds references to a disconnect panel and sound, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerDisconnectHandler : MonoBehaviour 
{
	public GameObject controllerDisconnectPanel;
	public AudioSource disconnectedSound;
}
