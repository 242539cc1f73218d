/*
 * Central audio volume control, reached through the static Global set in Awake. Music and
 * sound-effect levels run from 0 to 10, are read from prefs in Start and saved on each change.
 * PlayMusic registers music sources and records their original volumes so later level changes
 * rescale from those values. PlaySoundEffect sets each effect's volume from sfxLevel times a
 * per-clip factor and limits coin-hit and gib-landing sounds to five counted at once; Update
 * lowers those counts over time. Queued voice clips are played one per LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class VolumeManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so with several instances the last one to wake wins.
	/// </summary>
	public static VolumeManager Global;
	public int musicLevel;
	public int sfxLevel;
	
	public List<AudioSource> musicAudioSources = new List<AudioSource> ();
	public List<AudioSource> soundEffectAudioSources = new List<AudioSource> ();
	/// <summary>
	/// Parallel to musicAudioSources: entry i is the volume source i had when first registered.
	/// </summary>
	public List<float> origMusicVolumes = new List<float>();
	public List<float> origSoundEffectVolumes = new List<float> ();
	
	public MyUI ui;
	
	public AudioClip clip_shrineStoneHeartbeat;
	
	public AudioClip clip_crit;
	public AudioClip clip_coinHitBlock;
	public AudioClip clip_corkLanding;
	public AudioClip clip_elevatorFootstep;
	public AudioClip clip_gibLand;
	public AudioClip clip_iceWandBoltSpawn;
	public AudioClip clip_rocketLauncherExplosion;
	public AudioClip clip_heroFootstep2;
	public AudioClip clip_pinwheelAboutFace;
	public AudioClip clip_pinwheelHit;
	public AudioClip clip_shieldUp;
	public AudioClip clip_shieldDown;
	public AudioClip clip_weaponWheelSlotSelect;
	public AudioClip clip_zaerieBounce;
	public AudioClip clip_zaerieBuzz;
	
	public AudioClip clip_bloatJump;
	public AudioClip clip_bloatTap;
	
	/// <summary>
	/// Counts recent coin-hit and gib-landing plays; PlaySoundEffect refuses those clips once a
	/// count reaches 5.
	/// </summary>
	public int coinHitSoundsPlaying = 0;
	public int gibLandingSoundsPlaying = 0;
	public float nextDecreaseTime = 0;
	
	[Header("Voice Speech")]
	public List<AudioClip> voiceClipsToPlay;
	public AudioSource voiceAudioSource;
	
	void Awake ()
	{
		VolumeManager.Global = this;
	}
	
	public void Update(){
		// Every 0.1 s each counter drops by one, so after a burst of five plays one more becomes
		// allowed every 0.1 s.
		if(Time.time >= nextDecreaseTime){
			nextDecreaseTime = Time.time + 0.1f;
			if(coinHitSoundsPlaying > 0){
				coinHitSoundsPlaying--;
			}
			
			if(gibLandingSoundsPlaying > 0){
				gibLandingSoundsPlaying--;
			}
		}
	}

	public void LateUpdate()
	{
		
		if(voiceClipsToPlay.Count > 0){
			
            // All voice clips play on the same source, so a clip dequeued on the next frame
            // replaces the one before it.
            voiceAudioSource.clip = voiceClipsToPlay[0];
            voiceClipsToPlay.RemoveAt (0);
            this.PlaySoundEffect(voiceAudioSource);
		}
	}
    
    public void Start()
    {
        // Makes voice playback independent of the global listener volume.
        this.voiceAudioSource.ignoreListenerVolume = true;
        
        // Defaults used when no pref exists: music 6, effects 10.
        musicLevel = 6;
		sfxLevel = 10;
		
		if(PlayerPrefs.HasKey ("MusicVolumeLevel")){
			musicLevel = PlayerPrefs.GetInt ("MusicVolumeLevel");
		}
		if(PlayerPrefs.HasKey ("SfxVolumeLevel")){
			sfxLevel = PlayerPrefs.GetInt ("SfxVolumeLevel");
		}
    }
    
    public void AddVoiceClipToQueue(AudioClip newClip){
        this.voiceClipsToPlay.Add (newClip);
    }
	
	public void UpdateMusicAudioSourceVolumes() {
		// For example, level 6 gives 0.6, so a source originally at 0.5 plays at 0.3.
		float musicVolumeLevel = musicLevel*0.1f;
		foreach(AudioSource a in this.musicAudioSources){
			if(a != null){
				// IndexOf finds the matching entry in the parallel original-volume list.
				int index = musicAudioSources.IndexOf (a);
				a.volume = origMusicVolumes[index]*musicVolumeLevel;
			}
		}
	}
	
	public void UpdateSoundEffectAudioSourceVolumes(){
		float soundEffectVolumeLevel = sfxLevel*0.1f;
		
		LevelCreator levelCreator = LevelCreator.GetLevelCreator();
		// Only helpers under the level creator are visited, and only spatial sound effects are
		// rescaled, from their own origVolume.
		AudioSourceHelper[] audioSourceHelpers = levelCreator.gameObject.GetComponentsInChildren<AudioSourceHelper>();
		foreach(AudioSourceHelper ash in audioSourceHelpers){
            AudioSourceHelper ash2 = ash.gameObject.GetComponent<AudioSourceHelper>();
            if(ash2.type == AudioSourceType.SpatialSoundEffect){
			    ash2.source.volume = ash2.origVolume*soundEffectVolumeLevel;
            }
		}
	}
	
	public void PlayMusic(AudioSource aSource){
		// Registers a source only once, so its original volume is recorded and scaled a single
		// time; later calls just play it.
		if(!musicAudioSources.Contains(aSource)){
			musicAudioSources.Add (aSource);
			origMusicVolumes.Add (aSource.volume);
			aSource.volume *= (musicLevel*0.1f);
		}


		aSource.Play();

	}
	
	public void DecreaseCoinHitSoundsPlaying(){
        this.coinHitSoundsPlaying--;
	}
	
	public void DecreaseGibLandingSoundsPlaying(){
        this.gibLandingSoundsPlaying--;
	}
	
	public void PlaySoundEffect(AudioSource aSource){
        if(aSource.gameObject.activeSelf){
		  float pitchRandomizer = 0.0f;
		  bool willPlay = true;
		  // The factor chosen in this chain multiplies the volume when the clip plays; pitch is
		  // never changed.
		  if(aSource.clip == clip_crit){
			  pitchRandomizer = 0.5f;
		  }else if(aSource.clip == clip_corkLanding){
			  pitchRandomizer = 0.8f;
		  }else if(aSource.clip == clip_coinHitBlock){
			  // At five counted coin hits, further coin sounds are dropped until Update lowers the
			  // count.
			  if(coinHitSoundsPlaying < 5){
				  pitchRandomizer = 0.15f;
				  coinHitSoundsPlaying++;
			  }else{
				  willPlay = false;
			  }
		  }else if(aSource.clip == clip_elevatorFootstep){
			  pitchRandomizer = 0.33f;
		  }else if(aSource.clip == clip_gibLand){
			  if(gibLandingSoundsPlaying < 5){
				  pitchRandomizer = 0.4f;
				  gibLandingSoundsPlaying++;
			  }else{
				  willPlay = false;
			  }
		  }else if(aSource.clip == clip_heroFootstep2){
			  pitchRandomizer = 0.5f;
		  }else if(aSource.clip == clip_iceWandBoltSpawn){
			  pitchRandomizer = 0.3f;
		  }else if(aSource.clip == clip_pinwheelAboutFace){
			  pitchRandomizer = 0.8f;
		  }else if(aSource.clip == clip_pinwheelHit){
			  pitchRandomizer = 0.8f;
		  }else if(aSource.clip == clip_rocketLauncherExplosion){
			  pitchRandomizer = 0.65f;
		  }else if(aSource.clip == clip_shieldDown){
			  pitchRandomizer = 0.25f;
		  }else if(aSource.clip == clip_shieldUp){
			  pitchRandomizer = 0.25f;
		  }else if(aSource.clip == clip_weaponWheelSlotSelect){
			  pitchRandomizer = 0.5f;
		  }else if(aSource.clip == clip_zaerieBounce){
			  pitchRandomizer = 0.25f;
		  }else if(aSource.clip == clip_zaerieBuzz){
			  pitchRandomizer = 0.3f;
		  }else if(aSource.clip == clip_bloatJump){
			  pitchRandomizer = 0.5f;
		  }else if(aSource.clip == clip_bloatTap){
			  pitchRandomizer = 0.66f;
		  }else if(aSource.clip == clip_shrineStoneHeartbeat){
			  pitchRandomizer = 0.5f;
		  }else{
			  // Clips not listed play at the full sfxLevel volume.
			  pitchRandomizer = 1.0f;
		  }
		  
		  
		  if(willPlay && aSource.gameObject.activeInHierarchy){
			  // For example, sfxLevel 10 with the crit clip gives 0.5, and sfxLevel 4 gives 0.2;
			  // the source's previous volume is overwritten.
			  aSource.volume = sfxLevel*0.1f*pitchRandomizer;
			  aSource.Play();
		  }
        }
	}
	
	public void RaiseMusicLevel(){
		musicLevel++;
		// Clamps the level to 0–10; the Lower and Sfx methods clamp the same way.
		if(musicLevel > 10){
			musicLevel = 10;
		}
		this.UpdateMusicAudioSourceVolumes();
		SavePrefs ();
	}
	
	public void LowerMusicLevel(){
		musicLevel--;
		if(musicLevel < 0){
			musicLevel = 0;
		}
		this.UpdateMusicAudioSourceVolumes();
		SavePrefs ();
	}
	
	public void RaiseSfxLevel(){
		sfxLevel++;
		if(sfxLevel > 10){
			sfxLevel = 10;
		}
		this.UpdateSoundEffectAudioSourceVolumes ();
		SavePrefs ();
		
		// Plays a sample sound through the UI's manager so the new effects level can be heard.
		ui.vm.PlaySoundEffect(ui.hero.keyPickupSound);
	}
	
	public void LowerSfxLevel(){
		sfxLevel--;
		if(sfxLevel < 0){
			sfxLevel = 0;
		}
		this.UpdateSoundEffectAudioSourceVolumes();
		SavePrefs();
		
		ui.vm.PlaySoundEffect(ui.hero.keyPickupSound);
	}
	
	public void SavePrefs (){
		PlayerPrefs.SetInt ("MusicVolumeLevel", musicLevel);
		PlayerPrefs.SetInt ("SfxVolumeLevel", sfxLevel);
		PlayerPrefsManager.SavePlayerPrefs();
	}
	
}
