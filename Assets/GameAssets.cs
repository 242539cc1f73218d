// The engine's scene and prefab data, built in code: one builder per scene and per Resources path the game loads.
using UnityEngine;

public static class GameAssets
{
	/// <summary>
	/// Registers each scene's builder under its scene name and lets each listed prefab group
	/// register its own parts.
	/// </summary>
	public static void Register()
	{
		StandIn.RegisterScene("Dungeon-Day14", DungeonScene.Build);
		PrefabsHeroGear.Register();
		PrefabsRooms.Register();
		PrefabsPeople.Register();
		PrefabsTown.Register();
		PrefabsConsole.Register();
		PrefabsItems.Register();
		PrefabsDungeon.Register();
		PrefabsMonsters.Register();
		StandIn.RegisterScene("LocalCoopSetup", CoopSetupScene.Build);
		PrefabsCoop.Register();
		PlatformObjects.Register();
		PrefabsBosses.Register();
		// Layers 1 to 31 stop colliding with PrefabsPeople.Layer; layer 0 still collides with it.
		for (int i = 1; i < 32; i++) Physics2D.IgnoreLayerCollision(PrefabsPeople.Layer, i);
	}

	public static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		GameObject g = new GameObject(name);
		// With no parent the object stays at the scene root, and no tag is set when tag is null.
		if (parent != null) g.transform.parent = parent;
		if (tag != null) g.tag = tag;
		return g;
	}

	public static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
	{
		return Obj(name, parent, tag).AddComponent<T>();
	}

	public static GameObject Load(string path)
	{
		// A missing resource comes back null, while an asset that is not a GameObject makes the
		// cast throw InvalidCastException.
		return (GameObject)Resources.Load(path);
	}

	public static GUIText Text(string name, Transform parent)
	{
		return Add<GUIText>(name, parent);
	}

	public static GUITexture Texture(string name, Transform parent)
	{
		return Add<GUITexture>(name, parent);
	}

	public static AudioSource Sound(string name, Transform parent)
	{
		AudioSource a = Add<AudioSource>(name, parent);
		// Each sound gets a new clip, so clip is not null right after creation.
		a.clip = new AudioClip();
		return a;
	}

	public static ParticleSystem Particles(string name, Transform parent)
	{
		return Add<ParticleSystem>(name, parent);
	}
}
