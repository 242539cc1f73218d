/*
 * Component with empty Start and Update, so attaching it adds no behaviour.
 */
using UnityEngine;

public class QuestGiverBoss : MonoBehaviour {
	public void Start() {}
	
	public void Update() {}

}
