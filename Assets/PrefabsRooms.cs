// Prefabs of the rooms and the pieces RoomCreator places: rooms, passages, walls, floor tiles, fades, locked block, waypoint, key, coin wall.
using UnityEngine;
using static GameAssets;

/// <summary>
/// Builds the level creator's room prefabs and the pieces rooms need, and Register pairs each one
/// with its resource path. Room gives every room a name, a LevelCreatorRoomPrefab kind and an
/// AudioSource with a new clip. The room methods then fill its requiredObjects list with passages,
/// markers, people and loaded prefabs. Passage sets the side a passage sits on and whether it is
/// created as the sister of the previous room's passage. The forest room's left passage is a
/// sister; the encampment's single right passage is not.
/// </summary>
public static class PrefabsRooms
{
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/LevelCreator/Encampment/LevelCreatorRoom Encampment", Encampment);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/Forest/LevelCreatorRoom Forest", Forest);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/WallBlock", WallBlock);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/BackgroundRoomTile", () => Sprite("BackgroundRoomTile"));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/FadeToBlack", () => Sprite("FadeToBlack"));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/FadeToBlackCorner", () => Sprite("FadeToBlackCorner"));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/PassageFadeToBlack", PassageFadeToBlack);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/LockedBlock", LockedBlock);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/Waypoint", Waypoint);
		StandIn.RegisterPrefab("Prefabs/SmallKey", SmallKey);
		StandIn.RegisterPrefab("Prefabs/InvisibleCoinWall", () => Add<InvisibleCoinWall>("InvisibleCoinWall").gameObject);
	}

	/// <summary>
	/// The type is written as UnityEngine.Sprite because this class's own Sprite method hides the
	/// plain type name inside the class.
	/// </summary>
	static GameObject Sprite(string name)
	{
		GameObject g = Obj(name);
		g.AddComponent<SpriteRenderer>().sprite = new UnityEngine.Sprite();
		return g;
	}

	static LevelCreatorRoom Room(string name, string roomName, LevelCreatorRoomPrefab prefab)
	{
		// The game object's name and roomName differ: the object is named for the prefab, while
		// roomName carries the shorter room title, such as "Home" for the encampment.
		LevelCreatorRoom r = Add<LevelCreatorRoom>(name);
		r.roomName = roomName;
		r.prefab = prefab;
		r.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		return r;
	}

	static GameObject Passage(LevelCreatorPassageSide side, bool sister)
	{
		// Every passage is tagged Passage and named after its side, such as "Passage Right".
		LevelCreatorPassage p = Add<LevelCreatorPassage>("Passage " + side, null, "Passage");
		p.side = side;
		p.createSisterPassageFromPreviousRoom = sister;
		return p.gameObject;
	}

	static GameObject Encampment()
	{
		LevelCreatorRoom r = Room("LevelCreatorRoom Encampment", "Home", LevelCreatorRoomPrefab.Encampment);
		// a ground row with a one-tile peak at its right end: RoomCreator builds the town around the peak, and the resumed hero's spot (spawn + 18) on its ground floor
		r.size = Vector2.zero;
		// Five ground tiles at x 0 to 4 on row 0, then one at (4, 1) above the last tile, which
		// forms the one-tile peak.
		for (int x = 0; x < 5; x++) r.floorVectors.Add(new Vector2(x, 0f));
		r.floorVectors.Add(new Vector2(4f, 1f));
		r.requiredObjects.Add(Obj("VialsArea", null, "VialsArea"));
		r.requiredObjects.Add(Obj("ElevatorShaft", null, "ElevatorShaft"));
		r.requiredObjects.Add(PrefabsTown.Audiophile());
		r.requiredObjects.Add(Passage(LevelCreatorPassageSide.Right, false));
		return r.gameObject;
	}

	static GameObject Forest()
	{
		LevelCreatorRoom r = Room("LevelCreatorRoom Forest", "Forest", LevelCreatorRoomPrefab.None);
		// The forest has a sister passage on the left and a plain one on the right, the same
		// pattern PrefabsTown.Room uses for the kidnapping rooms.
		r.requiredObjects.Add(Passage(LevelCreatorPassageSide.Left, true));
		r.requiredObjects.Add(Passage(LevelCreatorPassageSide.Right, false));
		r.requiredObjects.Add(Load("Prefabs/LevelCreator/Waypoint"));
		// what an ordinary room may hold, each placed by its own rule: a chest, a shrine, a statue, a jailed merchant's cell; and monsters
		foreach (string path in new[] { "Prefabs/TreasureChest", "Prefabs/Shrine", "Prefabs/LevelUpStatue" }) r.requiredObjects.Add(Load(path));
		r.requiredObjects.Add(Obj("MerchantJailPlaceholder", null, "MerchantJailPlaceholder"));
		r.monstersToSpawn = new Vector2(1f, 1f);
		r.spawnTraps = true;
		return r.gameObject;
	}

	static GameObject WallBlock()
	{
		WallBlock w = Add<WallBlock>("WallBlock", null, "Block");
		w.gameObject.AddComponent<SpriteRenderer>().sprite = new UnityEngine.Sprite();
		// Five 3 by 3 colliders sit on the block, and only the first (i equal to 0) starts
		// enabled; the list keeps creation order, so index 0 is the active one.
		w.boxColliders = new System.Collections.Generic.List<BoxCollider2D>();
		for (int i = 0; i < 5; i++)
		{
			BoxCollider2D b = w.gameObject.AddComponent<BoxCollider2D>();
			b.size = new Vector2(3f, 3f);
			b.enabled = i == 0;
			w.boxColliders.Add(b);
		}
		return w.gameObject;
	}

	static GameObject PassageFadeToBlack()
	{
		PassageFadeToBlack p = Add<PassageFadeToBlack>("PassageFadeToBlack", null, "PassageFadeToBlack");
		BoxCollider2D b = p.gameObject.AddComponent<BoxCollider2D>();
		b.isTrigger = true;
		// The fade's trigger is 3 wide and 1 high, and the soul point is an empty child at its
		// origin.
		b.size = new Vector2(3f, 1f);
		p.soulPoint = Obj("SoulPoint", p.transform);
		return p.gameObject;
	}

	static GameObject LockedBlock()
	{
		// The solid 3 by 3 block is the parent tagged Block, and the lock trigger is a separate
		// child tagged LockedBlock that PrefabsDungeon.Lock finishes.
		GameObject g = Sprite("LockedBlock");
		g.tag = "Block";
		g.AddComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
		LockedBlockTrigger t = Add<LockedBlockTrigger>("InteractionTrigger", g.transform, "LockedBlock");
		t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		PrefabsDungeon.Lock(t);
		return g;
	}

	static GameObject Waypoint()
	{
		Waypoint w = Add<Waypoint>("Waypoint", null, "Waypoint");
		// Layer 23 puts the waypoint on the interact check's layer, and its trigger box is what
		// that check finds.
		w.gameObject.layer = 23;
		w.pattern = Obj("Pattern", w.transform);
		w.arrivalSound = Sound("Arrival", w.transform);
		w.departureSound = Sound("Departure", w.transform);
		w.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		return w.gameObject;
	}

	static GameObject SmallKey()
	{
		SmallKey k = Add<SmallKey>("SmallKey", null, "SmallKey");
		k.gameObject.AddComponent<Rigidbody2D>();
		k.gameObject.AddComponent<BoxCollider2D>();
		k.gameObject.AddComponent<AudioSource>();
		// The key gets its physics body, collider and audio here, and PrefabsDungeon.Key sets up
		// the rest.
		PrefabsDungeon.Key(k);
		return k.gameObject;
	}
}
