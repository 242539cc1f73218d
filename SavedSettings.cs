/*
 * Serializable player settings that store the mobile static movement position as two floats and
 * combine them through a Vector2 property.
 */
using UnityEngine;
using System;

[Serializable]
public class SavedSettings {

	public MobileMovementTouchType mobileMovementTouchType;

	public bool allowBlood                    = true;
	public float mobileStaticMovementPositionX = 0.18f;
	public float mobileStaticMovementPositionY = 0.25f;

	public Vector2 MobileStaticMovementPosition {
		get {
			return new Vector2(mobileStaticMovementPositionX, mobileStaticMovementPositionY);
		}
	}
}
