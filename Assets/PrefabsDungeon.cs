// Prefabs for going from room to room: the special rooms, traps (spikes, acid trap and cloud, pinwheel), the home room's elevator and doors, locked block and key parts.
using UnityEngine;
using static GameAssets;

public static class PrefabsDungeon
{
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/LevelCreator/Spikes", Spikes);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/PoisonTrap", PoisonTrap);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/PoisonCloud", PoisonCloud);
		StandIn.RegisterPrefab("Prefabs/Monsters/Pinwheel", Pinwheel);
		StandIn.RegisterPrefab("Prefabs/Elevator", Elevator);
		StandIn.RegisterPrefab("Prefabs/ElevatorDoor", ElevatorDoor);
		StandIn.RegisterPrefab("Prefabs/SmallKeyPickupSparkles", () => Add<SmallKeyPickupSparkles>("SmallKeyPickupSparkles").gameObject);
		StandIn.RegisterPrefab("Prefabs/LevelCreator/TimeFlux/LevelCreatorRoom TimeFlux", () => Room("TimeFlux", "Time Flux", LevelCreatorRoomPrefab.TimeFlux, Load("Prefabs/People/QuestGiverApparition")));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/MysteriousVials/LevelCreatorRoom Vials", () => Room("Vials", "Mysterious Vials", LevelCreatorRoomPrefab.Vials, Load("Prefabs/People/QuestGiverApparition")));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/CTF/LevelCreatorRoom CTF", () => Room("CTF", "Capture the Flag", LevelCreatorRoomPrefab.CTF, Load("Prefabs/Weapons/FlagBanner"), Load("Prefabs/People/QuestGiverApparition")));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/ScreenShotSaturday/LevelCreatorRoom SSS", () => Room("SSS", "Double Trouble", LevelCreatorRoomPrefab.ScreenShotSaturday, Load("Prefabs/Monsters/Archer"), Load("Prefabs/Monsters/Ogre"), Load("Prefabs/People/QuestGiverApparition")));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/Attack of the Zaeries/LevelCreatorRoom Zaeries", Zaeries);
	}

	// A room of its own kind: a way back to the left, a way on to the right, and the objects it holds (the quest giver's apparition among them).
	static GameObject Room(string name, string roomName, LevelCreatorRoomPrefab prefab, params GameObject[] objects)
	{
		LevelCreatorRoom r = Add<LevelCreatorRoom>("LevelCreatorRoom " + name);
		r.roomName = roomName;
		r.prefab = prefab;
		r.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		foreach (LevelCreatorPassageSide side in new[] { LevelCreatorPassageSide.Left, LevelCreatorPassageSide.Right })
		{
			LevelCreatorPassage p = Add<LevelCreatorPassage>("Passage " + side, null, "Passage");
			p.side = side;
			p.createSisterPassageFromPreviousRoom = side == LevelCreatorPassageSide.Left;
			r.requiredObjects.Add(p.gameObject);
		}
		r.requiredObjects.AddRange(objects);
		return r.gameObject;
	}

	// Zaeries everywhere and spikes on every wall; one zaerie carries the key to the locked way on.
	static GameObject Zaeries()
	{
		LevelCreatorRoom r = Room("Zaeries", "Attack of the Zaeries", LevelCreatorRoomPrefab.AttackOfTheZaeries, Load("Prefabs/People/QuestGiverApparition")).GetComponent<LevelCreatorRoom>();
		r.spawnTraps = true;
		r.requiredObjects[1].GetComponent<LevelCreatorPassage>().startLocked = true;
		return r.gameObject;
	}

	// The scene's parts for rooms and runs: sequences of the special rooms, the traps, zaeries and pinwheels a room may place, the "saved game loaded" line.
	public static void Scene(MyUI ui, LevelCreator lc)
	{
		lc.blockTrapPrefabs.AddRange(new[] { Load("Prefabs/LevelCreator/Spikes"), Load("Prefabs/LevelCreator/Spikes"), Load("Prefabs/LevelCreator/PoisonTrap") });
		lc.zaeriePrefab = Load("Prefabs/Monsters/Zaerie");
		lc.monsterPrefabs.Add(Load("Prefabs/Monsters/Pinwheel"));
		ui.pinwheelSparks = Particles("PinwheelSparks", ui.transform);
		foreach (string rooms in new[] { "TimeFlux/LevelCreatorRoom TimeFlux", "MysteriousVials/LevelCreatorRoom Vials", "CTF/LevelCreatorRoom CTF", "ScreenShotSaturday/LevelCreatorRoom SSS",
			"HydraLair/LevelCreatorRoom HydraLair", "JazzaLair/LevelCreatorRoom Jazza", "Attack of the Zaeries/LevelCreatorRoom Zaeries", "KidnappingRoom/LevelCreatorRoom Kidnapping,KidnappingBossRoom/LevelCreatorRoom KidnappingBoss" })
		{
			// named after its first room: "KidnappingRoomSequence" is the name a save looks for
			LevelCreatorRoomSequence s = Add<LevelCreatorRoomSequence>(rooms.Split(',')[0].Split(' ')[^1] + "RoomSequence", lc.transform);
			foreach (string room in (rooms + ",Forest/LevelCreatorRoom Forest").Split(',')) s.rooms.Add(Load("Prefabs/LevelCreator/" + room).GetComponent<LevelCreatorRoom>());
			lc.roomSequences.Add(s);
		}
		SavedGameLoadedText t = Add<SavedGameLoadedText>("SavedGameLoadedOkay", ui.newCanvas.transform);
		t.text = t.gameObject.AddComponent<UnityEngine.UI.Text>();
		t.text.text = "Saved game loaded.";
		t.delayBeforeFadingOut = 3f;
		t.fadeDuration = 1f;
		ui.savedGameLoadedOkay = t.gameObject;
		t.gameObject.SetActive(false);
	}

	// The locked block's trigger: reachable from beside the block, with the key that flies in, its cover, sparks and sounds.
	public static void Lock(LockedBlockTrigger t)
	{
		t.gameObject.layer = 23;
		t.GetComponent<BoxCollider2D>().size = new Vector2(6f, 5f);
		t.key = Renderer(Obj("Key", t.transform)).gameObject;
		t.keyCover = Obj("KeyCover", t.transform);
		t.key.SetActive(false);
		t.keyCover.SetActive(false);
		t.sparks = Particles("Sparks", t.transform);
		t.keySparks = Particles("KeySparks", t.transform);
		t.openingSound = Sound("Opening", t.transform);
		t.keyUnlockingSound = Sound("KeyUnlocking", t.transform);
		t.keyGoingIntoDoorSound = Sound("KeyGoingIntoDoor", t.transform);
		t.keyAboutToOpenDoorSound = Sound("KeyAboutToOpenDoor", t.transform);
		t.enabled = false;
	}

	// The key's reach for a touching hero (a trigger a little wider than its body), its sound and the sparkles where it is taken.
	public static void Key(SmallKey k)
	{
		BoxCollider2D t = k.gameObject.AddComponent<BoxCollider2D>();
		t.isTrigger = true;
		t.size = new Vector2(3f, 3f);
		k.hitSound = Sound("Hit", k.transform);
		k.pickupSparklesPrefab = Load("Prefabs/SmallKeyPickupSparkles");
	}

	static SpriteRenderer Renderer(GameObject g)
	{
		SpriteRenderer r = g.AddComponent<SpriteRenderer>();
		r.sprite = new Sprite();
		return r;
	}

	static GameObject Spikes()
	{
		Spikes s = Add<Spikes>("Spikes", null, "Spikes");
		Renderer(s.gameObject);
		s.bigBoxCollider = s.gameObject.AddComponent<BoxCollider2D>();
		s.bigBoxCollider.size = new Vector2(3f, 0.5f);
		return s.gameObject;
	}

	static GameObject PoisonTrap()
	{
		PoisonTrap t = Add<PoisonTrap>("PoisonTrap", null, "PoisonTrap");
		t.spriteRenderer = Renderer(t.gameObject);
		t.mouth = Obj("Mouth", t.transform);
		t.mouth.transform.localPosition = new Vector3(0f, -1.5f);
		t.endLine = Obj("EndLine", t.transform);
		t.endLine.transform.localPosition = new Vector3(0f, -9f);
		t.leftEye = Add<PoisonTrapEye>("LeftEye", t.transform);
		t.leftEye.spriteRenderer = Renderer(t.leftEye.gameObject);
		t.rightEye = Add<PoisonTrapEye>("RightEye", t.transform);
		t.rightEye.spriteRenderer = Renderer(t.rightEye.gameObject);
		t.triggerSound = Sound("TriggerSound", t.transform);
		t.poisonCloudPrefab = Load("Prefabs/LevelCreator/PoisonCloud");
		return t.gameObject;
	}

	static GameObject PoisonCloud()
	{
		PoisonCloud c = Add<PoisonCloud>("PoisonCloud");
		GameObject g = c.gameObject;
		g.AddComponent<CircleCollider2D>().radius = 1f;
		c.thisRigidbody2D = g.AddComponent<Rigidbody2D>();
		c.thisRigidbody2D.gravityScale = 0f;
		g.AddComponent<AudioSource>().clip = new AudioClip();
		g.AddComponent<PoisonCloudColliderResizer>();
		g.AddComponent<PoisonCloudVolumeAdjuster>();
		c.carrot = Obj("Carrot", c.transform);
		c.childParticleSystem = Particles("Cloud", c.transform);
		return g;
	}

	static GameObject Pinwheel()
	{
		Pinwheel p = Add<Pinwheel>("Pinwheel", null, "Pinwheel");
		Renderer(p.gameObject);
		p.gameObject.AddComponent<PolygonCollider2D>().isTrigger = true;
		p.mainSprite = Renderer(Obj("MainSprite", p.transform));
		p.hitSound = Sound("HitSound", p.transform);
		p.aboutFaceSound = Sound("AboutFaceSound", p.transform);
		return p.gameObject;
	}

	// The car: a floor the heroes stand on, with the button panel above it and sparks at both ends.
	static GameObject Elevator()
	{
		Elevator e = Add<Elevator>("Elevator", null, "Elevator");
		e.isUp = true;
		e.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(9f, 1f);
		e.sparksTop = Particles("SparksTop", e.transform);
		e.sparksBottom = Particles("SparksBottom", e.transform);
		e.movingSound = Sound("MovingSound", e.transform);
		e.startSound = Sound("StartSound", e.transform);
		e.endSound = Sound("EndSound", e.transform);
		ElevatorButtonPanel b = e.buttonPanel = Add<ElevatorButtonPanel>("ButtonPanel", e.transform, "ElevatorButtonPanel");
		b.gameObject.layer = 23;
		b.transform.localPosition = new Vector3(0f, 2f);
		BoxCollider2D t = b.gameObject.AddComponent<BoxCollider2D>();
		t.isTrigger = true;
		t.size = new Vector2(9f, 3f);
		b.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		b.elevator = e;
		b.glow = Renderer(Obj("Glow", b.transform));
		b.glow.gameObject.SetActive(false);
		b.enabled = false;
		return e.gameObject;
	}

	static GameObject ElevatorDoor()
	{
		ElevatorDoor d = Add<ElevatorDoor>("ElevatorDoor");
		Renderer(d.gameObject);
		d.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
		d.closedSound = Sound("ClosedSound", d.transform);
		d.openedSound = Sound("OpenedSound", d.transform);
		d.sparksOnClosed = Particles("SparksOnClosed", d.transform);
		d.sparksOnOpened = Particles("SparksOnOpened", d.transform);
		return d.gameObject;
	}
}
