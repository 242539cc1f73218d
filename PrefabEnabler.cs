using UnityEngine;

/// <summary>
/// Switches that allow each monster and trap prefab to appear. With none in the scene, one is
/// made that allows everything.
/// </summary>
public class PrefabEnabler : MonoBehaviour
{
	public static PrefabEnabler global;
	public bool allowArchers = true;
	public bool allowBloats = true;
	public bool allowConductors = true;
	public bool allowFeelers = true;
	public bool allowFireMages = true;
	public bool allowFlailKnights = true;
	public bool allowLeapers = true;
	public bool allowPinwheels = true;
	public bool allowOgres = true;
	public bool allowZaeries = true;
	public bool allowAcidTraps = true;
	public bool allowSpikes = true;

	public static PrefabEnabler Get()
	{
		if (global == null)
		{
			global = FindObjectOfType<PrefabEnabler>();
			if (global == null)
			{
				global = new GameObject("PrefabEnabler").AddComponent<PrefabEnabler>();
			}
		}
		return global;
	}
}
