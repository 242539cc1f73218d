/*
 * Spawns finale waves of monsters. SpawnNextWave refills the pool of free spawn points from
 * monsterSpawnPoints and schedules six SpawnAMonster calls. Each call takes a random point and a
 * random prefab out of their lists, places the monster scaled to the level, marks it as a finale
 * monster, and shows smoke and plays a sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FinaleManager : MonoBehaviour
{
    public List<Vector2> monsterSpawnPoints = new List<Vector2>();

    public List<Vector2> unusedMonsterSpawnPoints = new List<Vector2>();

    public Hero hero;

    public int monstersSpawnedThisWave;

    public GameObject monsterPrefab;

    public AudioSource eliteSpawnSound;

    public List<GameObject> monsterPrefabs = new List<GameObject>();

    public void SpawnNextWave()
    {
        this.unusedMonsterSpawnPoints.Clear();
        foreach (Vector2 item in this.monsterSpawnPoints)
        {
            this.unusedMonsterSpawnPoints.Add(item);
        }
        this.monstersSpawnedThisWave = 0;
        // The calls are staggered and fire at 0.5, 0.7, 0.9, 1.1, 1.3 and 1.5 seconds.
        for (int i = 0; i < 6; i++)
        {
            base.Invoke("SpawnAMonster", 0.5f + 0.2f * i);
        }
    }

    public void SpawnAMonster()
    {

        // Removing the chosen point stops two monsters of one wave from sharing a spot.
        Vector2 spawnPoint = unusedMonsterSpawnPoints[UnityEngine.Random.Range(0, unusedMonsterSpawnPoints.Count)];
        unusedMonsterSpawnPoints.Remove(spawnPoint);
        monsterPrefab = monsterPrefabs[UnityEngine.Random.Range(0, monsterPrefabs.Count)];
        // Removing the prefab means each entry in monsterPrefabs spawns at most once, since
        // SpawnNextWave refills only the spawn points.
        monsterPrefabs.Remove(monsterPrefab);
        // Spawn points are in level units and are multiplied by levelCreator.scale to get a world
        // position.
        GameObject spawnedMonster = UnityEngine.Object.Instantiate<GameObject>(monsterPrefab, spawnPoint * hero.levelCreator.scale, Quaternion.identity);
        spawnedMonster.GetComponent<Monster>().isForFinale = true;
        Monster.InitMonster(spawnedMonster.GetComponent<Monster>(), this.hero, true);
        this.hero.levelCreator.AddToCurrentLevel(spawnedMonster);
        this.hero.ui.monsterRespawnSmoke.transform.position = spawnedMonster.transform.position;
        // Integer Random.Range excludes the maximum, so 35 to 45 particles are emitted.
        this.hero.ui.monsterRespawnSmoke.Emit(UnityEngine.Random.Range(35, 46));
        this.hero.ui.vm.PlaySoundEffect(this.eliteSpawnSound);
        Leaper leaper = spawnedMonster.GetComponent<Leaper>();
        if (leaper != null)
        {
            leaper.Invoke("BecomeAngry", 0.5f);
        }
    }
}
