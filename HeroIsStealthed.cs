/*
 * Fades the hero into stealth and back. FadeOut collects every child sprite that is not skin, skin
 * shadow, eyes, dagger or dagger glow, storing each one's colour in a parallel list. It then
 * starts a 0.75 s easing and enables this component. While enabled, Update darkens the skin, fades
 * those sprites out, fades in emerald eyes and dagger glow, and half-fades the dagger, logging and
 * disabling itself once the easing finishes. Unstealth restores the saved colours and switches the
 * effects off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroIsStealthed : MonoBehaviour
{
	public Hero hero;
	
	public List<SpriteRenderer> skinSpriteRenderers = new List<SpriteRenderer>();
	public List<SpriteRenderer> skinShadowSpriteRenderers = new List<SpriteRenderer>();
	public Color blackSkinColor;
	public List<SpriteRenderer> otherSpriteRenderers = new List<SpriteRenderer>();
	/// <summary>
	/// This list is parallel to otherSpriteRenderers: index i holds the colour renderer i had when
	/// FadeOut ran.
	/// </summary>
	public List<Color> otherSpriteRendererColors = new List<Color>();
	
	public Color emeraldEyeColor;
	public SmoothStepHelper ssh;
	
	/// <summary>
	/// Set to Time.time on every Unstealth call.
	/// </summary>
	public float timeCheck;
	
	public SpriteRenderer emeraldDagger;
	public Color normalHeroEmeraldDaggerGlow;
	
	public AudioSource fadeOutSound;
	
	public void FadeOut ()
	{
		hero.isStealthed = true;
		
		// Both lists are cleared so that repeated fades do not stack duplicates and keep the
		// indices paired.
		otherSpriteRenderers.Clear();
		otherSpriteRendererColors.Clear();
		SpriteRenderer[] spriteRenderers = hero.gameObject.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer sr in spriteRenderers)
		{
			SpriteRenderer s = sr.gameObject.GetComponent<SpriteRenderer>();
			
			// This local holds the EmeraldDagger component. The field with the same name holds
			// that object's SpriteRenderer, which is faded separately.
			EmeraldDagger emeraldDagger = s.gameObject.GetComponent<EmeraldDagger>();
			if (emeraldDagger != null)
			{
				this.emeraldDagger = emeraldDagger.GetComponent<SpriteRenderer>();
			}
			
			if (!skinSpriteRenderers.Contains(s) && !skinShadowSpriteRenderers.Contains(s) && hero.eyesWhite != s && emeraldDagger == null && s.gameObject.name != "EmeraldDaggerGlow")
			{
				otherSpriteRenderers.Add(s);
				otherSpriteRendererColors.Add(s.color);
			}
		}
		
		ssh = SmoothStepHelper.CreateWithDuration(0.75f);
		
		hero.eyesWhite.color = emeraldEyeColor;
		// The eyes take on the emerald colour but start fully transparent, so Update can fade them
		// in from alpha 0.
		Color zeroAlpha = hero.eyesWhite.color;
		zeroAlpha.a = 0f;
		hero.eyesWhite.color = zeroAlpha;
		
		hero.eyesWhite.gameObject.SetActive(true);
		
		hero.emeraldStealthSmoke.enableEmission = true;
		hero.emeraldStealthSmoke2.Emit(24);
		
		Color emeraldDaggerGlowZeroAlpha = hero.emeraldDaggerGlow.color;
		emeraldDaggerGlowZeroAlpha.a = 0f;
		hero.emeraldDaggerGlow.color = emeraldDaggerGlowZeroAlpha;
		
		hero.emeraldDaggerGlow.gameObject.SetActive(true);
		
		hero.ui.vm.PlaySoundEffect(fadeOutSound);
		
		GetComponent<HeroIsStealthed>().enabled = true;
	}
	
	public void Unstealth ()
	{
		timeCheck = Time.time;
		
		// This also acts on a fade still in progress, which is why it checks the component's
		// enabled state as well as isStealthed.
		if (hero.stealthComponent.enabled || hero.isStealthed)
		{
			if (hero.ui.cameraContainer.stealthKillZoom.zoomingIn)
			{
				hero.ui.cameraContainer.stealthKillZoom.Zoom(false);
			}
			
			hero.eyesWhite.gameObject.SetActive(false);
			
			foreach (SpriteRenderer spriteRenderer in skinSpriteRenderers)
			{
				spriteRenderer.color = hero.skinColor;
			}
			
			foreach (SpriteRenderer spriteRenderer in otherSpriteRenderers)
			{
				if (spriteRenderer != null)
				{
					// Colours are found through IndexOf into the parallel list. The null check
					// skips renderers that have been destroyed since FadeOut.
					spriteRenderer.color = otherSpriteRendererColors[otherSpriteRenderers.IndexOf(spriteRenderer)];
				}
			}
			
			// The extra smoke and the "wore off" log happen only once stealth had fully taken
			// hold, not for a fade that was cut short.
			if (hero.isStealthed)
			{
				hero.emeraldStealthSmoke2.Emit(50);
				
				hero.isStealthed = false;
				
				if (hero != null && hero.ui != null && hero.ui.combatLog != null)
				{
					CombatLog combatLog = hero.ui.combatLog;
					hero.ui.combatLog.AddEntryWithTextures("Your <color=" + EmeraldDagger.fontColor + ">Stealth</color> wore off.", combatLog.stealthTexture, combatLog.rightArrowTexture, combatLog.heroTexture);
				}
			}
			
			if (emeraldDagger != null)
			{
				Color emeraldDaggerColor = emeraldDagger.color;
				emeraldDaggerColor.a = 1f;
				emeraldDagger.color = emeraldDaggerColor;
				
				// The dagger reference is cleared so a later Update or Unstealth does not touch it
				// until FadeOut finds it again.
				emeraldDagger = null;
			}
			
			Color emeraldDaggerNormalGlow = hero.emeraldDaggerGlow.color;
			emeraldDaggerNormalGlow.a = 0f;
			hero.emeraldDaggerGlow.color = emeraldDaggerNormalGlow;
			
			hero.emeraldDaggerGlow.gameObject.SetActive(false);
			hero.emeraldStealthSmoke.enableEmission = false;
			
			if (hero.stealthComponent.enabled)
			{
				hero.stealthComponent.enabled = false;
			}
		}
	}
	
	public void Update ()
	{
		foreach (SpriteRenderer spriteRenderer in skinSpriteRenderers)
		{
			// The easing percentage is passed through SmoothStep once more, so colours follow that
			// smoothed curve rather than the raw fraction.
			spriteRenderer.color = Color.Lerp(hero.skinColor, blackSkinColor, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));	
		}
		
		foreach (SpriteRenderer spriteRenderer in otherSpriteRenderers)
		{
			if (spriteRenderer != null)
			{
				Color otherSpriteRendererColor = spriteRenderer.color;
				// Each sprite fades from its own saved alpha to 0. RGB is left alone, so a later
				// restore only needs the saved colour.
				otherSpriteRendererColor.a = Mathf.SmoothStep(otherSpriteRendererColors[otherSpriteRenderers.IndexOf(spriteRenderer)].a, 0f, ssh.GetPercentage());
				spriteRenderer.color = otherSpriteRendererColor;
			}
		}
		
		Color newEyesWhiteColor = hero.eyesWhite.color;
		newEyesWhiteColor.a = Mathf.SmoothStep(0f, 1f, ssh.GetPercentage());
		hero.eyesWhite.color = newEyesWhiteColor;
		hero.emeraldDaggerGlow.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), normalHeroEmeraldDaggerGlow, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));
		
		if (emeraldDagger != null)
		{
			Color emeraldDaggerColor = emeraldDagger.color;
			// The dagger only fades to half opacity, not fully out.
			emeraldDaggerColor.a = Mathf.SmoothStep(1f, 0.5f, ssh.GetPercentage());
			emeraldDagger.color = emeraldDaggerColor;
		}
		
		// Disabling here leaves the final colours in place and stops the completion log from
		// repeating.
		if (ssh.IsDone())
		{
			CombatLog combatLog = hero.ui.combatLog;
			
			hero.ui.combatLog.AddEntryWithTextures("Your <color=" + EmeraldDagger.fontColor + ">Emerald Dagger</color> cloaked you with <color=" + EmeraldDagger.fontColor + ">Stealth</color>.", combatLog.emeraldDaggerTexture, combatLog.plusTexture, combatLog.stealthTexture);
			
			GetComponent<HeroIsStealthed>().enabled = false;
		}
	}
}
