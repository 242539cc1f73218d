/*
 * Writes a time-of-day greeting and, when a best room is stored, a best-run remark into the first
 * three sentences of the conversation.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class Scorekeeper : MonoBehaviour {

    public Conversation conversation;

    public void PrepareConversation() {
		var dt = DateTime.Now;
		string timeOfDay = null;
		// Hours 0 to 5 fall through to the evening branch, so 3 a.m. gives "Good evening, sir."
		if (dt.Hour >= 6  &&  dt.Hour <12) {
			timeOfDay = "morning";
		}
		else if (dt.Hour >= 12  &&  dt.Hour <18) {
			timeOfDay = "afternoon";
		}
		else {
			timeOfDay = "evening";
		}
		conversation.sentences[0].words = "Good "+ timeOfDay +", sir.";

        int highScoreRoomNumber = PlayerPrefs.GetInt ("highScoreRoomNumber");
        // A missing key reads as 0, which leaves sentences 1 and 2 unchanged.
        if (highScoreRoomNumber != 0) {
            conversation.sentences [1].words = "On your best run, you reached Room " + highScoreRoomNumber + ".";
            conversation.sentences [2].words = "I bet you can go even farther.  Keep trying!";
        }
    }
}
