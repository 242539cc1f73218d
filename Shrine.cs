/*
 * Drives a shrine with one displayed stone whose container bobs between its start position and a
 * point offset by upAmount. The bob alternates between two states, each timed by a fresh
 * SmoothStepHelper and eased with SmoothStep, so the motion reverses smoothly at both ends.
 * Activation works only once: it hides the stone, plays its sounds and particles, and asks
 * ShrineEffectsManager to start or extend the matching timed effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shrine : MonoBehaviour {

    [Header("Shrine")]
	public BoxCollider2D boxCollider2D;
    public bool hasBeenActivated;
	public Transform popUpPoint; // :: Where tooltip text box for this shrine appears.


	[Header("Stone Vars")]
	public float stoneDuration;
	public Vector3 upAmount;


	[Header("Stones")]
	public GameObject stoneContainer;
	public Vector3 stoneStartPosition;
	public Vector3 stoneUpPosition;
	public SmoothStepHelper sshStone;
    public int stoneState;
    public ShrineStone healthRegenStone;
    public ShrineStone doubleDamageStone;
    public ShrineStone hasteStone;
    public ShrineStone wealthStone;
	public ShrineStone coldStone;
	public ShrineStone fireStone;

	[Header("Current Stone")]
	public ShrineStone currentStone;

	[Header("Stone Particles")]
	public float stoneParticlesSpinSpeed;

	[Header("List of Stones")]
	public List<ShrineStone> shrineStones = new List<ShrineStone>();
	// Or should this be an odds table?
	// I think I like list better, since it's less work. Odds tables get less sane the more data you have. And with 3 being the max, you don't have enough data for odds table to be better.


	void Start()
	{
		stoneStartPosition = stoneContainer.transform.position;
		stoneUpPosition = stoneStartPosition + upAmount;

		stoneState = 0;
		// CreateStoneSsh reads currentStone.type, so currentStone must already be set, through
		// InitStone, InitWithRandomStone or the inspector.
		CreateStoneSsh();
	}

	void Update()
	{
		bool rotateParticles = true;
	    // Wealth stone particles are the only ones left unspun.
	    if (currentStone.type == ShrineStoneType.Wealth) {
		    rotateParticles = false;
	    }
		if ( rotateParticles ) {
			currentStone.particles.transform.Rotate(0f, stoneParticlesSpinSpeed*Time.deltaTime, 0f);
		}

		// State 0 moves the container from the raised position to the start position, and state 1
		// moves it back. Each state ends when its helper reports done, and the other state begins
		// with a new helper.
		switch(stoneState) {
			case 0:
				stoneContainer.transform.position = Vector3.Lerp(stoneUpPosition, stoneStartPosition, Mathf.SmoothStep(0f, 1f, sshStone.GetPercentage()));
				if(sshStone.IsDone()) {
					stoneState = 1;
					CreateStoneSsh();
				}
				break;
			case 1:
				stoneContainer.transform.position = Vector3.Lerp(stoneStartPosition, stoneUpPosition, Mathf.SmoothStep(0f, 1f, sshStone.GetPercentage()));
				if(sshStone.IsDone()) {
					stoneState = 0;
					CreateStoneSsh();
				}
				break;
		}
    }
    private void CreateStoneSsh() {
        // With stoneDuration 2, one leg of the bob takes 2 seconds, or 1 second for a Haste stone.
        float smoothStepDuration = stoneDuration; 
        if (currentStone.type == ShrineStoneType.Haste) { smoothStepDuration *= 0.5f; } // Wings float drastically less than other stones.
        sshStone = SmoothStepHelper.CreateWithDuration(smoothStepDuration);
    }



	public void InitWithRandomStone() {
		// The integer Range excludes its upper bound, so every index from 0 to Count-1 can be
		// picked; an empty list throws.
		ShrineStone newStone = shrineStones[ UnityEngine.Random.Range(0, shrineStones.Count) ];
		InitStone(newStone);
	}

	public void InitStone(ShrineStone newStone) {
		currentStone = newStone;
		currentStone.gameObject.SetActive(true);
		currentStone.smallStoneObject.SetActive(true);
	}

	public void Activate(Hero h) {
		// hasBeenActivated makes activation one-shot, and the box collider is disabled in the same
		// step.
		if ( !hasBeenActivated ) {
			hasBeenActivated = true;
			boxCollider2D.enabled = false;
			currentStone.enabled = false;
			currentStone.particles.enableEmission = false;
			currentStone.glow.enabled = false;
			currentStone.shadow.enabled = false;
			if (currentStone.activationSound) {
				VolumeManager.Global.PlaySoundEffect(currentStone.activationSound);
			}
			if (currentStone.activationSound2) {
				VolumeManager.Global.PlaySoundEffect(currentStone.activationSound2);
			}
			if (currentStone.spriteRenderer) {
				currentStone.spriteRenderer.enabled = false;
			}
			if (currentStone.activationParticles) {
				currentStone.activationParticles.Emit(11);
			}

            if (currentStone.type == ShrineStoneType.Wealth) {
                // Wealth stones also drop coins one unit above the shrine.
                h.ui.poolManager.PutCoinAtPosition (transform.position + new Vector3(0f, 1f, 0f), 100);
            }

			// Every stone type, Wealth included, then starts or extends its shared timed effect.
			ShrineEffectsManager.Global.CreateEffectWithStoneType(currentStone.type);
        }
	}
}
