/*
 * Picks a random item name from the list that matches the rarity in the EquipmentAttributes on the
 * same GameObject, from names1 for rarity 1 through names7 for rarity 7. Any other rarity returns
 * "Placeholder".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RarityNames : MonoBehaviour {
	public List<string> names1 = new List<string>();
	public List<string> names2 = new List<string>();
	public List<string> names3 = new List<string>();
	public List<string> names4 = new List<string>();
	public List<string> names5 = new List<string>();
	public List<string> names6 = new List<string>();
	public List<string> names7 = new List<string>();
	public string flavourString;
	public AudioSource equipSound;
	
	public string GetRandomName() {
		EquipmentAttributes attr = GetComponent<EquipmentAttributes>();
		string randomName = null;
		// Random.Range(0, Count) excludes Count, so a list of 4 names yields index 0 to 3. An
		// empty list for the rarity makes the indexer throw ArgumentOutOfRangeException.
		switch (attr.rarity) {
			case 1: {randomName = names1[UnityEngine.Random.Range(0,names1.Count)]; break;}
			case 2: {randomName = names2[UnityEngine.Random.Range(0,names2.Count)]; break;}
			case 3: {randomName = names3[UnityEngine.Random.Range(0,names3.Count)]; break;}
			case 4: {randomName = names4[UnityEngine.Random.Range(0,names4.Count)]; break;}
			case 5: {randomName = names5[UnityEngine.Random.Range(0,names5.Count)]; break;}
			case 6: {randomName = names6[UnityEngine.Random.Range(0,names6.Count)]; break;}
			case 7: {randomName = names7[UnityEngine.Random.Range(0,names7.Count)]; break;}
			default: randomName = "Placeholder"; break;
		}
		return randomName;
	}
}
