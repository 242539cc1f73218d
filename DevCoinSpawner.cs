/*
 * Places a coin here each second, starting one second after Start.
 */
using UnityEngine;

public class DevCoinSpawner : MonoBehaviour
{
	private void Start()
	{
		InvokeRepeating("SpawnCoin", 1, 1);
	}
	
	private void SpawnCoin()
	{
		PoolManager.Global.PutCoinAtPosition(transform.position, 1);
	}
}
