/*
 * Builds a SavedChallenges object from outside calls: one call replaces it with an empty set, and
 * each later call appends one challenge built from a three-item object list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavedChallengesBuilder : MonoBehaviour
{
	// Singleton
	public static SavedChallengesBuilder Global;

	public SavedChallenges savedChallenges;

	void Awake ()
	{
		// Singleton
		Global = GetComponent<SavedChallengesBuilder> ();
	}

	// Called by a CommandList.
	void CreateNewSavedChallenges ()
	{
		savedChallenges = new SavedChallenges ();
		Debug.Log ("Created new SavedChallenges.");
	}

	// Called by a CommandList.
	void AddSavedChallenge (List<object> objects)
	{
		SavedChallenge savedChallenge = new SavedChallenge (); // local
		// Unboxing needs exact types: objects[0] and objects[2] must be boxed ints and objects[1]
		// a boxed double, or InvalidCastException is thrown before anything is added.
		savedChallenge.challengeType = (ChallengeType)(int)objects [0];
		savedChallenge.timeAchieved = (double)objects [1];
		savedChallenge.highestRoomReached = (int)objects [2];
		savedChallenges.savedChallenges.Add (savedChallenge);
		Debug.Log ("Added saved challenge of type " + savedChallenge.challengeType);
	}
}
