using UnityEngine;

/// <summary>
/// A vial drunk once. Each type spends the drinker's own multiplier (one per soul group earned)
/// and sets it back to 0: red raises max health, green attack power, purple a random passive.
/// </summary>
public class LevelUpVial : MonoBehaviour
{
	public LevelUpVialType vialType;
	public LevelUpVialState state;
	public SpriteRenderer spriteRenderer;
	public OldMan1 oldMan;
	public Hero hero;

	public void SetVialType(LevelUpVialType newVialType)
	{
		vialType = newVialType;
		switch (vialType)
		{
			case LevelUpVialType.MaxHealth:
				spriteRenderer.color = Color.red;
				break;
			case LevelUpVialType.AttackPower:
				spriteRenderer.color = Color.green;
				break;
			case LevelUpVialType.Mystery:
				spriteRenderer.color = new Color(0.6f, 0.2f, 0.8f);
				break;
		}
	}

	/// <summary>
	/// The hero can do nothing else for the 1 s drink; each max-health point is worth 10 health.
	/// </summary>
	public void Consume(Hero newHero)
	{
		hero = newHero;
		state = LevelUpVialState.Consumed;
		hero.drinkingVial = this;
		string text = null;
		switch (vialType)
		{
			case LevelUpVialType.MaxHealth:
				int previousMaxHealth = hero.maxHealth;
				hero.maxHealth += 10 * hero.healthVialMultiplier;
				hero.health = hero.maxHealth;
				hero.healthVialMultiplier = 0;
				text = "+" + (hero.maxHealth - previousMaxHealth) + " Max Health";
				if (oldMan != null)
				{
					oldMan.TellHeroAboutIncreasedHealth(previousMaxHealth, hero.maxHealth);
				}
				break;
			case LevelUpVialType.AttackPower:
				int previousBaseDamage = hero.baseDamage;
				hero.baseDamage += hero.attackVialMultiplier;
				hero.attackVialMultiplier = 0;
				text = "+" + (hero.baseDamage - previousBaseDamage) + " Attack Power";
				if (oldMan != null)
				{
					oldMan.TellHeroAboutIncreasedAttackPower(previousBaseDamage, hero.baseDamage);
				}
				break;
			case LevelUpVialType.Mystery:
				string[] values = hero.passives.UpgradeRandomPassive();
				hero.mysteryVialMultiplier = 0;
				text = values[0];
				if (oldMan != null)
				{
					oldMan.TellHeroAboutMysteryUpgrade(values[1]);
				}
				break;
		}
		FloatingText.CreateFloatingText(hero.floatingTextSpawnPoint.transform.position, text, spriteRenderer.color, FloatingText.PotionConsumptionFontSize, hero);
		if (oldMan != null)
		{
			oldMan.vialsHeroHasConsumed++;
			oldMan.vialsSpawned.Remove(this);
		}
		Invoke("FinishDrinking", 1f);
	}

	public void FinishDrinking()
	{
		hero.drinkingVial = null;
		Destroy(gameObject);
	}
}
