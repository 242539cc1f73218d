/*
 * One serializable dialogue line: text, vocal play count, look target and optional event.
 */
using UnityEngine;
using System;


[System.Serializable]
public class ConversationSentence
{
	public TalkingPoint talkingPoint;
	public string words;	
	public int vocalPlays;	
	public GameObject lookAtTarget;
	public ConversationEvent conversationEvent;

	public ConversationSentence()
	{
	}
}
