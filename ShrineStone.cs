/*
 * Plain data component for a shrine stone: its name, text colour, description, type, icons,
 * particles, and the sprite, glow, shadow and sounds used when it activates. It has no behaviour
 * of its own.
 */
using UnityEngine;

public class ShrineStone : MonoBehaviour {

  public string shrineName;
  public Color fontColor;
  [TextArea(4, 10)]
  public string description;
  public ShrineStoneType type;
  public Texture popUpIconTexture;
  public ParticleSystem particles;
  public GameObject smallStoneObject;

  [Header("Stone Stuff")]
  public SpriteRenderer spriteRenderer;
  public ParticleSystem activationParticles;
  public SpriteRenderer glow;
  public SpriteRenderer shadow;
  public AudioSource activationSound;
  public AudioSource activationSound2;
}
