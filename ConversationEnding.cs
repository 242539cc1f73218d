/*
 * Base hook whose DoEnding does nothing; Conversation calls it when a conversation finishes
 * without being cut short.
 */
using UnityEngine;

[System.Serializable]
public class ConversationEnding : MonoBehaviour 
{
	public virtual void DoEnding()
	{
	}
}
