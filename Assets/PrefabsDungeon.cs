// Prefabs of the dungeon's traps and the home room's elevator: spikes, acid trap and cloud, pinwheel, elevator and its doors.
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
	}

	// The scene's parts for rooms and runs: the traps and zaeries a room may place, the "saved game loaded" line.
	public static void Scene(MyUI ui, LevelCreator lc)
	{
		lc.blockTrapPrefabs.AddRange(new[] { Load("Prefabs/LevelCreator/Spikes"), Load("Prefabs/LevelCreator/Spikes"), Load("Prefabs/LevelCreator/PoisonTrap") });
		lc.zaeriePrefab = Load("Prefabs/Monsters/Zaerie");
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
		t.GetComponent<BoxCollider2D>().size = new Vector2(6f, 3f);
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
