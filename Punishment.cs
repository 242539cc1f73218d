/*
 * One punishment setting; [Serializable] lets Unity store it inside the object holding it.
 */
using System;

[Serializable]
public class Punishment
{
	public PunishmentType type;
	public string description;
	public string prefName;
	public bool isEnabled;
}
