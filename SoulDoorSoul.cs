/*
 * Link from a soul door's target to its OldMan1, through which SoulGroup reaches the keyhole, the
 * explosion prefab and the door.
 */
using UnityEngine;

[System.Serializable]
public class SoulDoorSoul : MonoBehaviour {

  public OldMan1 oldMan;
}
