/*
 * Serializable wrapper holding a list of SavedChallenge entries, started empty for appending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SavedChallenges
{
	public List<SavedChallenge> savedChallenges = new List<SavedChallenge> ();
}
