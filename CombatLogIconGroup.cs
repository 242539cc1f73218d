/*
 * Three icon slots for one combat log row, positioned by CombatLogController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class CombatLogIconGroup : MonoBehaviour {
	public GUITexture icon1;
	public GUITexture icon2;
	public GUITexture icon3;
}
