/*
 * Handles a hero touching a coin. Every living hero receives the coin's value and a coin-text
 * refresh, while only the hero who touched it gets the sound, sparkles, floating text and combat
 * log line. Afterwards the coin returns to its pool, even when no hero was alive.
 */
using UnityEngine;

public class CoinTriggerHandler : MonoBehaviour {
	public Coin coin;

	public void OnTriggerEnter2D(Collider2D coll) {
		ProcessTrigger(coll);
	}

	private void ProcessTrigger(Collider2D coll) {
		if (!coin.hasBeenPickedUp && coll.gameObject.CompareTag("Hero")) {
			// The touching hero becomes the coin's owner, so the loop can single it out for the
			// personal feedback below.
			coin.hero = coll.gameObject.GetComponent<Hero>();
			for (int i = 0; i < coin.hero.ui.gameInfo.heroes.Count; i++) {
				Hero hero = coin.hero.ui.gameInfo.heroes[i];
				if (hero.isAlive) {
					coin.spinSpeed *= 3;
					coin.hasBeenPickedUp = true;
					hero.GiveCoins(coin.value); // give for each player
					HeroCollectablesText.UpdateCoinText(hero);
	
					if (hero == coin.hero) { // if this is the player that picked this up
						hero.ui.vm.PlaySoundEffect(coin.hero.coinSound);
	
						// sparkles
						CoinPickupSparkles sparkles = ((GameObject)Instantiate(coin.pickupSparklesPrefab, transform.position, Quaternion.identity)).GetComponent<CoinPickupSparkles>();
						sparkles.Init(hero);
	
						// Single coins use FloatingText.CoinFontSize; larger values use size 17.
						FloatingText.CreateFloatingText(transform.position, "+" + coin.value + " " + (coin.value == 1 ? "Coin" : "Coins"), FloatingText.CoinColor, coin.value == 1 ? FloatingText.CoinFontSize : 17, hero);
	
						// combat log
						CombatLog combatLog = hero.ui.combatLog;
						// Consecutive pickups merge into one log line when the last entry is
						// either a fresh line for this coin's value or the running total. After "1
						// Coin" with coinsObtained at 1, another 1-coin pickup matches the first
						// test, so coinsObtained becomes 2 and the line is rewritten as "2 Coins".
						bool lastEntryIsFirstCoinGetEntry = combatLog.GetLastEntry() == "You picked up <color=" + Coin.fontColor + ">" + coin.value + " " + (coin.value == 1 ? "Coin" : "Coins") + "</color>.";
						bool lastEntryIsNotFirstCoinGetEntry = combatLog.GetLastEntry() == "You picked up <color=" + Coin.fontColor + ">" + combatLog.coinsObtained + " Coins</color>.";
						if (lastEntryIsFirstCoinGetEntry || lastEntryIsNotFirstCoinGetEntry) {
							combatLog.coinsObtained += coin.value;
							combatLog.EditLastEntry("You picked up <color=" + Coin.fontColor + ">" + combatLog.coinsObtained + " Coins</color>.");
						} else {
							combatLog.coinsObtained = coin.value;
							combatLog.AddEntryWithTextures("You picked up <color=" + Coin.fontColor + ">" + coin.value + " " + (coin.value == 1 ? "Coin" : "Coins") + "</color>.", combatLog.coinTexture, combatLog.plusTexture, combatLog.coinTexture);
						}
					}
	
					// coin icon glow
					hero.ui.coinIconGlow.Execute();
				}
			}

			// Pooling happens once after all heroes are paid, not inside the loop.
			coin.GetComponent<PooledObject>().AddToPool();
		}
	}
}
