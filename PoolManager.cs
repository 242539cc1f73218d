using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out pickups and effects, reusing the instances put back with PooledObject.AddToPool and
/// creating a new one from the prefab only when none is free.
/// </summary>
public class PoolManager : MonoBehaviour {
	public static PoolManager Global;

	public Hero hero;
	public GameObject ogreBottlePrefab;
	public List<PooledObject> pooledObjects = new List<PooledObject>();

	void Awake() {
		Global = this;
	}

	// A free instance comes back inactive; Init (or the caller) activates it.
	T Put<T>(GameObject prefab, Vector3 position) where T : Component {
		for (int i = pooledObjects.Count - 1; i >= 0; i--) {
			PooledObject pooledObject = pooledObjects[i];
			// Destroyed along with its level.
			if (pooledObject == null) {
				pooledObjects.RemoveAt(i);
				continue;
			}
			T t = pooledObject.GetComponent<T>();
			if (t != null) {
				pooledObjects.RemoveAt(i);
				t.transform.position = position;
				return t;
			}
		}
		return ((GameObject)Instantiate(prefab, position, Quaternion.identity)).GetComponent<T>();
	}

	public Coin PutCoinAtPosition(Vector3 position, int value) {
		Coin coin = Put<Coin>(hero.ui.prefabMaster.coin, position);
		coin.Init(hero, value);
		return coin;
	}

	public Heart PutHeartAtPosition(Vector3 position) {
		Heart heart = Put<Heart>(hero.ui.prefabMaster.heart, position);
		heart.Init(hero);
		return heart;
	}

	public HealthGlobe PutHealthGlobeAtPosition(Vector3 position) {
		HealthGlobe healthGlobe = Put<HealthGlobe>(hero.ui.prefabMaster.healthGlobe, position);
		healthGlobe.Init(hero);
		return healthGlobe;
	}

	public void PutSoulAtPosition(Vector3 position, Hero soulHero) {
		Put<Soul>(hero.ui.prefabMaster.soul, position).Init(soulHero);
	}

	public FloatingText PutFloatingTextAtPosition(Vector3 position) {
		FloatingText floatingText = Put<FloatingText>(hero.ui.prefabMaster.floatingText, position);
		floatingText.gameObject.SetActive(true);
		return floatingText;
	}

	public void PutZaerieExplosionAtPosition(Vector3 position) {
		ZaerieExplosion zaerieExplosion = Put<ZaerieExplosion>(hero.ui.prefabMaster.zaerieExplosion, position);
		zaerieExplosion.gameObject.SetActive(true);
		zaerieExplosion.Init(hero);
	}

	public OgreBottle GetOgreBottle() {
		return Put<OgreBottle>(ogreBottlePrefab, Vector3.zero);
	}
}
