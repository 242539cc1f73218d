/*
 * Holds inspector references for the hero, a saver state, a real-time timer, canvas and legacy GUI
 * elements, the last save time and a forced flag, plus a static Global reference. It has no
 * behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class WiiUDataSaver : MonoBehaviour
{
	public static WiiUDataSaver Global;

	[Header("Hero")]
	public Hero hero;

	[Header("Saver state")]
	public WiiUDataSaverState saverState;

	[Header("Timer")]
	public SmoothStepHelperRealTime timer;

	[Header("Canvas Components")]
	public CanvasGroup canvasGroup;
	public Text textComponent;

	[Header("GUI Elements")]
	public GUITexture background;
	public GUIText wordText;
	public GUIText iconText;

	[Header("Time Last Saved")]
	public float timeLastSaved;

	private Color textOrigColor;
	private Color backgroundOrigColor;

	private Color textNullColor;
	private Color backgroundNullColor;

	[Header("Is Forced")]
	public bool isForced;
}
