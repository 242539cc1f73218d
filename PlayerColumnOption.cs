/*
 * Holds one row of a player column (title, shown choice, box, arrows, type and choice list), with
 * setters for the two texts.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerColumnOption : MonoBehaviour
{
    public GUIText title;
    public GUIText choice;

    public GUITexture box;

    public PlayerColumnOptionType type;

    public GUITexture leftArrow;
    public GUITexture rightArrow;

    public List<string> choices = new List<string>();

    public void SetTitle(string t)
    {
        this.title.text = t;
    }

    public void SetChoiceText(string t)
    {
        this.choice.text = t;
    }
}
