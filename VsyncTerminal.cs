/*
 * Runs an in-world switch for vertical sync. Start applies the stored "EnableVsync" pref, turning
 * vsync on and saving 1 when the key is missing, colours the indicator dot and finds the hero.
 * ToggleVsync flips vSyncCount between 0 and 1, plays the matching sound, shows floating text and
 * a combat log entry, recolours the dot and saves the new value. It relies on the hero found in
 * Start.
 */
using UnityEngine;

   public class VsyncTerminal: MonoBehaviour
   {
          
          public SpriteRenderer dot;
          public Color greenColor;
          public Color redColor;
          public AudioSource enableSound;
          public AudioSource disableSound;
          public Hero hero;
          
          
          public void Start ()
          {
               if(PlayerPrefs.HasKey ("EnableVsync")){
                    // A stored 1 turns vsync on; any other stored value turns it off.
                    if(PlayerPrefs.GetInt ("EnableVsync") == 1){
                         QualitySettings.vSyncCount = 1;
                    }else{
                         QualitySettings.vSyncCount = 0;
                    }
               }else{
                    QualitySettings.vSyncCount = 1;
                    PlayerPrefs.SetInt ("EnableVsync", 1);
                    PlayerPrefsManager.SavePlayerPrefs ();
               }
               this.SetDotColor ();
               // The hero is only needed by ToggleVsync, so it is looked up here after the dot
               // colour is set.
               this.hero = Hero.GetHero();
          }
          
          public void ToggleVsync ()
          {
               // Only exactly 1 counts as on; any other count, such as 2, is treated as off and
               // becomes 1.
               if (QualitySettings.vSyncCount == 1) {
                    QualitySettings.vSyncCount = 0;
                    this.hero.ui.vm.PlaySoundEffect (this.disableSound);
                    FloatingText.CreateFloatingText (this.transform.position, "VSync disabled!", Color.white, FloatingText.HealthReceivedFontSize, this.hero);
                    this.hero.ui.combatLog.AddEntryWithTextures("You disabled Vertical Sync.", this.hero.ui.combatLog.vsyncTerminalTexture, null, null);
               } else {
                    QualitySettings.vSyncCount = 1;
                    this.hero.ui.vm.PlaySoundEffect (this.enableSound);
                    FloatingText.CreateFloatingText (this.transform.position, "VSync enabled!", Color.white, FloatingText.HealthReceivedFontSize, this.hero);
                    this.hero.ui.combatLog.AddEntryWithTextures("You enabled Vertical Sync.", this.hero.ui.combatLog.vsyncTerminalTexture, null, null);
               }
               this.SetDotColor ();
               // Stores the count directly, 0 or 1, in the form Start reads back.
               PlayerPrefs.SetInt ("EnableVsync", QualitySettings.vSyncCount);
               PlayerPrefsManager.SavePlayerPrefs();
          }
          
          public void SetDotColor ()
          {
               // Green when vsync is at 1, red otherwise.
               this.dot.color = (QualitySettings.vSyncCount == 1) ? this.greenColor : this.redColor;
          }
}
