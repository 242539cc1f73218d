/*
 * Holds action-name strings and mouse-wheel helpers. CycleWeaponUp and CycleWeaponDown combine the
 * hero's previous/next item bindings with the scroll wheel, which only counts when the hero can
 * use the keyboard.
 */
using UnityEngine;

//Mouse stuff goes here;
public class UserInput : MonoBehaviour {

    public static string MoveLeft = "Move Left";
    public static string MoveRight = "Move Right";
    public static string Jump = "Jump";
    public static string Attack = "Attack";
    public static string Block = "Block";
    public static string Interact = "Interact";
    public static string EquipWeapon1 = "Equip Weapon #1";
    public static string EquipWeapon2 = "Equip Weapon #2";
	public static string EquipWeapon3 = "Equip Weapon #3";
    public static string EquipWeapon4 = "Equip Weapon #4";
    /// <summary>
    /// Reads the raw "Mouse ScrollWheel" axis: positive for scrolling up, negative for down, zero
    /// when still.
    /// </summary>
    public static float Wheel(){
        return Input.GetAxis("Mouse ScrollWheel");
    }
    /// <summary>
    /// Up maps to the previous item and a positive wheel value; CycleWeaponDown mirrors this with
    /// the next item and a negative value.
    /// </summary>
    public static bool CycleWeaponUp(Hero hero){
        return HeroInput.GetActionDown(MimAction.PrevItem,hero) || (hero.CanUseKeyboard() && Wheel() > 0);
    }
    
    public static bool CycleWeaponDown(Hero hero){
        return HeroInput.GetActionDown(MimAction.NextItem,hero) || (hero.CanUseKeyboard() && Wheel() < 0);
    }
}
