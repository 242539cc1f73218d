/*
 * Runs one player's column on the setup screen. It stores the chosen colour, gender, skin tone and
 * ready flag, and writes each choice into the text of the matching option. Init registers the
 * column with the hero's PlayerColumnManager, parents it under the manager's container and gives
 * players 1 to 4 a default colour. Choosing a colour restyles the column's borders and background,
 * and also the player's indicator, HUD, item pop-up and glow. Those are looked up by player number
 * minus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerColumn : MonoBehaviour
{
    public List<PlayerColumnOption> options = new List<PlayerColumnOption>();
    public PlayerColumnOption currentOption;

    public Hero hero;
    /// <summary>
    /// Copied from hero.player.number in Init and also used in the object's name.
    /// </summary>
    public int playerNumber;

    /// <summary>
    /// Every texture in this list takes the border colour in SetPlayerColor.
    /// </summary>
    public List<GUITexture> borders = new List<GUITexture>();
    public GUITexture borderTop;
    public GUITexture borderBottom;
    public GUITexture borderLeft;
    public GUITexture borderRight;

    public GUITexture fadeToBlackTop;
    public GUITexture fadeToBlackBottom;
    public GUITexture fadeToBlackLeft;
    public GUITexture fadeToBlackRight;

    public GUITexture selectionTop;
    public GUITexture selectionBottom;
    public GUITexture selectionLeft;
    public GUITexture selectionRight;

    public GUITexture background;
    public GUITexture avatar;

    public PlayerColor playerColor;
    public PlayerGender playerGender;
    public int skinTone;
    /// <summary>
    /// Read every frame by PlayerColumnManager to decide when to close the screen.
    /// </summary>
    public bool isReady;

    public SmoothStepHelperRealTime sshArrow;
    public bool sshArrowFadeIn;

    public Color greenColorBorder;
    public Color greenColorBackground;
    public Color redColorBorder;
    public Color redColorBackground;
    public Color blueColorBorder;
    public Color blueColorBackground;
    public Color pinkColorBorder;
    public Color pinkColorBackground;
    public Color purpleColorBorder;
    public Color purpleColorBackground;
    public Color turquoiseColorBorder;
    public Color turqouiseColorBackground;
    public Color orangeColorBorder;
    public Color orangeColorBackground;
    public Color yellowColorBorder;
    public Color yellowColorBackground;

    public Color skinTone1;
    public Color skinTone2;
    public Color skinTone3;
    public Color skinTone4;
    public Color skinTone5;
    public Color skinTone6;
    public Color skinTone7;
    public Color skinTone8;
    public Color skinTone9;

    public void Init(Hero newHero)
    {
        this.hero = newHero;
        // Registering here lets the manager compare its column count with the number of heroes.
        this.hero.ui.playerColumnManager.columns.Add(this.GetComponent<PlayerColumn>());

        this.transform.parent = this.hero.ui.playerColumnManager.container.transform;
        this.playerNumber = this.hero.player.number;
        this.name = "PlayerColumn" + this.playerNumber;

        // Player 1 gets green, 2 blue, 3 yellow and 4 purple; other numbers keep their current
        // colour. Passing a null option means no choice text is written.
        switch (this.playerNumber)
        {
            case 1:
                this.SetPlayerColor(PlayerColor.Green, null);
                break;
            case 2:
                this.SetPlayerColor(PlayerColor.Blue, null);
                break;
            case 3:
                this.SetPlayerColor(PlayerColor.Yellow, null);
                break;
            case 4:
                this.SetPlayerColor(PlayerColor.Purple, null);
                break;
        }
    }

    public void SetReadyState(bool r, PlayerColumnOption columnOption)
    {
        this.isReady = r;
        columnOption.SetChoiceText(this.isReady ? "Ready!" : "Not ready");
    }

    public void SetSkinTone(int newTone, PlayerColumnOption columnOption)
    {
        this.skinTone = newTone;
        // This overload only stores the number and shows it; the string overload does the
        // recolouring.
        columnOption.SetChoiceText(this.skinTone.ToString());
    }

    public void SetSkinTone(string number, PlayerColumnOption option)
    {
        // Recolours the hero's body, head and both arms. An unmatched string keeps the body
        // renderer's current colour and copies it to the other three parts.
        SpriteRenderer sr = this.hero.GetComponent<SpriteRenderer>();

        Color newColor = sr.color;

        switch (number)
        {
            case "1":
                newColor = this.skinTone1;
                break;
            case "2":
                newColor = this.skinTone2;
                break;
            case "3":
                newColor = this.skinTone3;
                break;
            case "4":
                newColor = this.skinTone4;
                break;
            case "5":
                newColor = this.skinTone5;
                break;
            case "6":
                newColor = this.skinTone6;
                break;
            case "7":
                newColor = this.skinTone7;
                break;
            case "8":
                newColor = this.skinTone8;
                break;
            case "9":
                newColor = this.skinTone9;
                break;
        }

        sr.color = newColor;
        this.hero.head.color = newColor;
        this.hero.leftArm.GetComponent<SpriteRenderer>().color = newColor;
        this.hero.rightArm.GetComponent<SpriteRenderer>().color = newColor;

        // Runs after all four parts are recoloured, so it reads the new colours.
        this.hero.skinSpriteFlasher.SetOrigColors();
    }

    public void SetGender(PlayerGender g, PlayerColumnOption option)
    {
        this.playerGender = g;

        if (this.playerGender == PlayerGender.Male)
        {
            option.SetChoiceText("Male");
        } else
        {
            option.SetChoiceText("Female");
        }
    }

    public void SetPlayerColor(PlayerColor c, PlayerColumnOption option)
    {
        this.playerColor = c;
        // Yellow and an empty name remain only for a value outside the eight cases.
        Color borderColor = Color.yellow;
        Color backgroundColor = Color.yellow;
        string s = string.Empty;

        // Both lookups index by player number minus one, so player 1 uses index 0.
        PlayerIndicator indicator = this.hero.ui.playerIndicators[this.hero.player.number - 1];
        PlayerHud hud = this.hero.ui.playerHudManager.huds[this.hero.player.number - 1];
        switch (this.playerColor)
        {
            case PlayerColor.Green:
                borderColor = this.greenColorBorder;
                backgroundColor = this.greenColorBackground;
                s = "Green";
                indicator.texture.color = indicator.green;
                indicator.text.color = indicator.textGreen;
                hud.background.color = hud.backgroundGreen;

                hud.itemPopUp.SetBorderColor(hud.backgroundGreen);
                break;
            case PlayerColor.Red:
                borderColor = this.redColorBorder;
                backgroundColor = this.redColorBackground;
                s = "Red";
                indicator.texture.color = indicator.red;
                indicator.text.color = indicator.textRed;
                hud.background.color = hud.backgroundRed;

                hud.itemPopUp.SetBorderColor(hud.backgroundRed);
                break;
            case PlayerColor.Blue:
                borderColor = this.blueColorBorder;
                backgroundColor = this.blueColorBackground;
                s = "Blue";
                indicator.texture.color = indicator.blue;
                indicator.text.color = indicator.textBlue;
                hud.background.color = hud.backgroundBlue;

                hud.itemPopUp.SetBorderColor(hud.backgroundBlue);
                break;
            case PlayerColor.Pink:
                borderColor = this.pinkColorBorder;
                backgroundColor = this.pinkColorBackground;
                s = "Pink";
                indicator.texture.color = indicator.pink;
                indicator.text.color = indicator.textPink;
                hud.background.color = hud.backgroundPink;

                hud.itemPopUp.SetBorderColor(hud.backgroundPink);
                break;
            case PlayerColor.Purple:
                borderColor = this.purpleColorBorder;
                backgroundColor = this.purpleColorBackground;
                s = "Purple";
                indicator.texture.color = indicator.purple;
                indicator.text.color = indicator.textPurple;
                hud.background.color = hud.backgroundPurple;

                hud.itemPopUp.SetBorderColor(hud.backgroundPurple);
                break;
            case PlayerColor.Turquoise:
                borderColor = this.turquoiseColorBorder;
                backgroundColor = this.turqouiseColorBackground;
                s = "Turquoise";
                indicator.texture.color = indicator.turquoise;
                indicator.text.color = indicator.textTurquoise;
                hud.background.color = hud.backgroundTurquoise;

                hud.itemPopUp.SetBorderColor(hud.backgroundTurquoise);
                break;
            case PlayerColor.Orange:
                borderColor = this.orangeColorBorder;
                backgroundColor = this.orangeColorBackground;
                s = "Orange";
                indicator.texture.color = indicator.orange;
                indicator.text.color = indicator.textOrange;
                hud.background.color = hud.backgroundOrange;

                hud.itemPopUp.SetBorderColor(hud.backgroundOrange);
                break;
            case PlayerColor.Yellow:
                borderColor = this.yellowColorBorder;
                backgroundColor = this.yellowColorBackground;
                s = "Yellow";
                indicator.texture.color = indicator.yellow;
                indicator.text.color = indicator.textYellow;
                hud.background.color = hud.backgroundYellow;

                hud.itemPopUp.SetBorderColor(hud.backgroundYellow);
                break;
        }

        // The glow is set straight from the enum, outside the switch, whatever the colour.
        hud.hero.multiplayerGlow.SetColor(this.playerColor);

        // Unity objects test false when null or destroyed, so the null option from Init skips the
        // text.
        if (option)
        {
            option.SetChoiceText(s);
        }

        foreach (GUITexture gt in this.borders)
        {
            gt.color = borderColor;
        }

        // Same Unity null test: a column without a background texture only gets its borders
        // recoloured.
        if (this.background)
        {
            this.background.color = backgroundColor;
        }
    }
}
