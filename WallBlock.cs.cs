/*
 * Serializable component that only holds a list of the block's box colliders.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WallBlock : MonoBehaviour
{

     public List<BoxCollider2D> boxColliders;

}
