/*
 * Puts a controller button icon into a GUIText as an inline quad drawn with a given material. When
 * the hero's input type is Xbox, each PS3 button material is swapped for its Xbox counterpart.
 * Materials with no PS3 match, including the MFi and Wii U ones, pass through unchanged. Start
 * caches a hero from Hero.GetHero, but AssignMaterialToGuiText uses only its hero argument.
 */
using UnityEngine;

public class FontManager : MonoBehaviour 
{
	public Font defaultFont;
	public Material ps3UpMaterial;
	public Material ps3DownMaterial;
	public Material ps3LeftMaterial;
	public Material ps3RightMaterial;
	public Material ps3SelectMaterial;
	public Material ps3StartMaterial;
	public Material ps3TriangleMaterial;
	public Material ps3CircleMaterial;
	public Material ps3CrossMaterial;
	public Material ps3SquareMaterial;
	public Material ps3L1Material;
	public Material ps3L2Material;
	public Material ps3L3Material;
	public Material ps3R1Material;
	public Material ps3R2Material;
	public Material ps3R3Material;
	public Material xboxUpMaterial;
	public Material xboxDownMaterial;
	public Material xboxLeftMaterial;
	public Material xboxRightMaterial;
	public Material xboxBackMaterial;
	public Material xboxStartMaterial;
	public Material xboxYMaterial;
	public Material xboxBMaterial;
	public Material xboxAMaterial;
	public Material xboxXMaterial;
	public Material xboxLBMaterial;
	public Material xboxLTMaterial;
	public Material xboxL3Material;
	public Material xboxRBMaterial;
	public Material xboxRTMaterial;
	public Material xboxR3Material;

	public Hero hero;

	[Header("MFi Materials")]
	public Material mfiAMaterial;
	public Material mfiBMaterial;
	public Material mfiXMaterial;
	public Material mfiYMaterial;

	[Header("WiiU Materials")]
	public Material wiiuGamePadXMaterial;
	public Material wiiuGamePadYMaterial;


	void Awake () 
	{
		
	}

	public void Start () 
	{
		hero = Hero.GetHero ();
	}

	/// <summary>
	/// A null material turns the text back into plain, empty text with the default font. Any other
	/// material yields a single icon.
	/// </summary>
	public void AssignMaterialToGuiText (Material mat, GUIText gText, Hero h = null)
	{
		if (mat != null)
		{
			// Check for a controller type change. 
			if (h.GetPlayerInputType () == LocalCoopSetupInputType.Xbox)
			{
				// Matching is by reference against the assigned PS3 fields, so Select becomes Back
				// and L2 becomes LT. A material that matches none of them stays as given.
				if (mat == ps3UpMaterial)
					mat = xboxUpMaterial;
				else if (mat == ps3DownMaterial)
					mat = xboxDownMaterial;
				else if (mat == ps3LeftMaterial)
					mat = xboxLeftMaterial;
				else if (mat == ps3RightMaterial)
					mat = xboxRightMaterial;
				else if (mat == ps3SelectMaterial)
					mat = xboxBackMaterial;
				else if (mat == ps3StartMaterial)
					mat = xboxStartMaterial;
				else if (mat == ps3TriangleMaterial)
					mat = xboxYMaterial;
				else if (mat == ps3CircleMaterial)
					mat = xboxBMaterial;
				else if (mat == ps3CrossMaterial)
					mat = xboxAMaterial;
				else if (mat == ps3SquareMaterial)
					mat = xboxXMaterial;
				else if (mat == ps3L1Material)
					mat = xboxLBMaterial;
				else if (mat == ps3L2Material)
					mat = xboxLTMaterial;
				else if (mat == ps3L3Material)
					mat = xboxL3Material;
				else if (mat == ps3R1Material)
					mat = xboxRBMaterial;
				else if (mat == ps3R2Material)
					mat = xboxRTMaterial;
				else if (mat == ps3R3Material)
					mat = xboxR3Material;
			}

			// Set the text.
			gText.font = null;
			gText.material = mat;
			// The font is cleared so the material assigned above draws this 24-pixel quad in place
			// of any text.
			gText.text = "<quad material=1 size=24 x=0.0 y=0.0 width=1 height=1 />";
		}
		else
		{
			// Restoring defaultFont and dropping the material undoes the icon setup, so later
			// plain text renders normally.
			gText.font = defaultFont;
			gText.material = null;
			gText.text = string.Empty;
		}
	}
}
