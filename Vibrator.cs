/*
 * Keeps a list of timed vibrations for one hero's input device and, each frame, sends the sum of
 * the intensities that have not yet expired. AddVibration only queues an entry when the hero has
 * an input device or the platform is Wii U, and that hero's vibration pref is 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vibrator : MonoBehaviour
{
	public Hero hero;
	public float minIntensity;

	/// <summary>
	/// x holds the intensity and y the Time.time at which it ends.
	/// </summary>
	public List<Vector2> vibrations = new List<Vector2>(); //intensity, endtime
	
	public void AddVibration (float intensity, float duration)
	{
        int heroIndex = hero.ui.gameInfo.heroes.IndexOf(hero);
        if(hero.inputDevice != null || ThisPlatform.IsWiiU){
            // The key includes the hero's index in the heroes list, for example
            // "Hero0_AllowVibration".
            if(PlayerPrefs.GetInt ("Hero" + heroIndex + "_AllowVibration") == 1){
                // Raises weak requests to at least minIntensity.
                vibrations.Add(new Vector2(Mathf.Max (minIntensity, intensity), Time.time + duration));
            }
        }
	}
	
	void Start ()
	{
	
	}
	
	public void Update ()
	{
        if(hero.inputDevice != null || ThisPlatform.IsWiiU)
        {
			// While time is paused or stopped, the device is sent 0 and the list is left
			// untouched.
			if(Time.timeScale <= 0){
				hero.inputDevice.Vibrate(0);
				return;
			}
			
		    float totalIntensity = 0;
		    
		    // k records the last expired entry found; -10 means none. Only that one entry is
		    // removed per frame, so with two expired entries the second is removed next frame;
		    // expired ones never add to the sum.
		    int k = -10;
		    int j = 0;
		    
		    foreach(Vector2 v2 in vibrations){
		        if(v2.y <= Time.time){
		            k = j;
		        }else{
		            totalIntensity += v2.x;
		        }
		        j++;
		    }
		    
		    if(k >= 0){
		        vibrations.RemoveAt (k);
		    }
		    
		    hero.inputDevice.Vibrate (totalIntensity);
		    
		}
	}
	
	/// <summary>
	/// Stops any ongoing vibration when the application quits.
	/// </summary>
	public void OnApplicationQuit(){
		if (hero.inputDevice != null) {
			hero.inputDevice.Vibrate (0);
		}
	}

}
