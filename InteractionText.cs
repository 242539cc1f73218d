/*
 * Interaction prompt built from legacy GUITexture and GUIText pieces, with helpers that size the
 * background to the text and set the button icon for a hero's interact binding.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionText : MonoBehaviour
{
    public GUITexture background;
    public GUIText controllerButton;
    public GUITexture borderTop;
    public GUITexture borderBottom;
    public GUITexture borderLeft;
    public GUITexture borderRight;
    public Text canvasText;

    public void UpdateBackgroundWidth()
    {
        Rect backgroundPixelInset = background.pixelInset;
        // Reads the GUIText on this same object and adds 20 pixels of padding, so text 180 pixels
        // wide gives a 200-pixel background.
        backgroundPixelInset.width = GetComponent<GUIText>().GetScreenRect().width + 20;
        background.pixelInset = backgroundPixelInset;
    }

    public void UpdateButtonMaterial(Hero hero)
    {
        controllerButton.material = HeroInput.GetButtonMaterialFromButtonName(hero.input.interact.gamepadButtonString, hero);
    }
}
