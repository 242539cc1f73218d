// Prefabs of the boss fights: the hydra's and Jazza's lairs with their bosses and projectiles, Mr Bigguns' boss form and spikes, the finale's cutscene, manager and room.
using System.Collections.Generic;
using UnityEngine;
using static GameAssets;

/// <summary>
/// Builds the boss fights' prefabs in code. Register maps each resource path to a factory, and
/// Scene wires the parts that hang on the scene's hero, UI and level creator. The factories share
/// the helpers below, so every boss gets its room passages, hit parts with fire, and health bar the
/// same way.
/// </summary>
public static class PrefabsBosses
{
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/LevelCreator/HydraLair/LevelCreatorRoom HydraLair", HydraLair);
		// Jazza's lair goes through the same Room helper as the hydra's lair, with passages on
		// both sides and the quest giver's apparition. Only its GameObject is registered.
		StandIn.RegisterPrefab("Prefabs/LevelCreator/JazzaLair/LevelCreatorRoom Jazza", () => Room<LevelCreatorRoom>("Jazza's Lair", LevelCreatorRoomPrefab.JazzaLair, "JazzaLair", true, Load("Prefabs/People/QuestGiverApparition")).gameObject);
		StandIn.RegisterPrefab("Prefabs/Jazza", Jazza);
		StandIn.RegisterPrefab("Prefabs/JazzaWaypoint", () => Obj("JazzaWaypoint"));
		// A null parent leaves the background at the top level, not under another object.
		StandIn.RegisterPrefab("Prefabs/JazzaLairBackground", () => Sprite("JazzaLairBackground", null).gameObject);
		StandIn.RegisterPrefab("Prefabs/JazzaLairLights", () => Obj("JazzaLairLights"));
		StandIn.RegisterPrefab("Prefabs/RhinoCatBoss", RhinoCatBoss);
		StandIn.RegisterPrefab("Prefabs/FinaleCC", FinaleCC);
		StandIn.RegisterPrefab("Prefabs/FinaleManager", FinaleManager);
		// The finale room passes false for right, so it gets a left passage only. It has no extra
		// required objects.
		StandIn.RegisterPrefab("Prefabs/LevelCreator/Finale/LevelCreatorRoom Finale", () => Room<LevelCreatorRoom>("The Final Stand", LevelCreatorRoomPrefab.None, "FinaleRoom", false).gameObject);
	}

	// On the scene: the hero's acid drip, the finale's spawn smoke, and the finale room as one of the room sequences.
	public static void Scene(MyUI ui, LevelCreator lc)
	{
		Hero h = ui.hero;
		// The drip is parented under the hero's transform, so it moves with the hero. Its
		// ParticleSystem is added on the same object in the next line.
		h.drippingHydraVomit = Add<HeroDrippingHydraVomit>("DrippingHydraVomit", h.transform);
		h.drippingHydraVomit.gameObject.AddComponent<ParticleSystem>();
		ui.monsterRespawnSmoke = Particles("MonsterRespawnSmoke", ui.transform);
		LevelCreatorRoomSequence s = Add<LevelCreatorRoomSequence>("FinaleRoomSequence", lc.transform);
		// This path is the one Register maps to the finale room's factory, so Register must run
		// before Scene.
		s.rooms.Add(Load("Prefabs/LevelCreator/Finale/LevelCreatorRoom Finale").GetComponent<LevelCreatorRoom>());
		lc.roomSequences.Add(s);
	}

	/// <summary>
	/// Fills requiredObjects in a fixed order: first the object named after tag, then the Left
	/// passage, then the Right passage when right is true, then the extra objects. For the hydra's
	/// lair this gives [HydraLair, Passage Left, Passage Right, QuestGiverApparition]. For the
	/// finale it gives [FinaleRoom, Passage Left].
	/// </summary>
	static T Room<T>(string roomName, LevelCreatorRoomPrefab prefab, string tag, bool right, params GameObject[] objects) where T : LevelCreatorRoom
	{
		T r = Add<T>("LevelCreatorRoom " + roomName);
		r.roomName = roomName;
		r.prefab = prefab;
		r.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		r.requiredObjects.Add(Obj(tag, null, tag));
		foreach (LevelCreatorPassageSide side in right ? new[] { LevelCreatorPassageSide.Left, LevelCreatorPassageSide.Right } : new[] { LevelCreatorPassageSide.Left })
		{
			LevelCreatorPassage p = Add<LevelCreatorPassage>("Passage " + side, null, "Passage");
			p.side = side;
			// Only the left passage sets createSisterPassageFromPreviousRoom. A right passage
			// leaves it false.
			p.createSisterPassageFromPreviousRoom = side == LevelCreatorPassageSide.Left;
			r.requiredObjects.Add(p.gameObject);
		}
		// The extra objects come after the passages, so each passage's index depends only on
		// right.
		r.requiredObjects.AddRange(objects);
		return r;
	}

	/// <summary>
	/// The renderer gets a new Sprite, so its sprite field is not null. The tag argument is
	/// optional.
	/// </summary>
	static SpriteRenderer Sprite(string name, Transform parent, string tag = null)
	{
		SpriteRenderer s = Add<SpriteRenderer>(name, parent, tag);
		s.sprite = new UnityEngine.Sprite();
		return s;
	}

	/// <summary>
	/// Gives an empty object at local (x, y) under parent. The bosses use it for spawn and marker
	/// points.
	/// </summary>
	static GameObject At(string name, Transform parent, float x, float y)
	{
		GameObject g = Obj(name, parent);
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	// A part the heroes' weapons hit: a sprite with a trigger box on the boss layer, on a body that physics leaves alone until it is gibbed, and the fire a flamethrower lights on it.
	static T Part<T>(string name, Transform parent, Boss boss, float x, float y, float w = 1f, float h = 1f, bool body = true) where T : BossBody
	{
		SpriteRenderer s = Sprite(name, parent, "BossBody");
		s.transform.localPosition = new Vector3(x, y);
		s.gameObject.layer = 30;
		BoxCollider2D c = s.gameObject.AddComponent<BoxCollider2D>();
		c.isTrigger = true;
		c.size = new Vector2(w, h);
		// RhinoCatBoss passes false here, because its body part sits under the cat copy's root,
		// which already has its own Rigidbody2D.
		if (body) s.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		T b = s.gameObject.AddComponent<T>();
		b.boss = boss;
		// The fire child points back at its part and starts disabled, so no part burns when it is
		// spawned.
		b.onFire = Add<BossBodyOnFire>("OnFire", s.transform);
		b.onFire.ps = b.onFire.gameObject.AddComponent<ParticleSystem>();
		b.onFire.bossBody = b;
		b.onFire.enabled = false;
		return b;
	}

	/// <summary>
	/// Shared by every boss: it marks the boss alive and sets its blood red. It puts the floating
	/// text 2 units above the boss and the health bar 2.5 units above. The health bar's 2 by 0.2
	/// box starts disabled and points back at the boss.
	/// </summary>
	static void BossParts(Boss b, Transform t, params SpriteRenderer[] flashed)
	{
		b.isAlive = true;
		b.bloodColor = Color.red;
		b.floatingTextSpawnPoint = At("FloatingTextSpawnPoint", t, 0f, 2f);
		SpriteHitFlasher f = b.gameObject.AddComponent<SpriteHitFlasher>();
		// Makes one SpriteData per renderer passed. The hydra flashes its neck and head, and Jazza
		// flashes its head and both balls.
		f.spriteDatas = System.Array.ConvertAll(flashed, s => new SpriteData { spriteRenderer = s });
		b.healthBar = Add<CreatureHealthBar>("HealthBar", t);
		b.healthBar.transform.localPosition = new Vector3(0f, 2.5f);
		b.healthBar.coll = b.healthBar.gameObject.AddComponent<BoxCollider2D>();
		b.healthBar.coll.size = new Vector2(2f, 0.2f);
		b.healthBar.coll.enabled = false;
		b.healthBar.creature = b;
	}

	static GameObject HydraLair()
	{
		HydraLairRoom r = Room<HydraLairRoom>("Hydra's Lair", LevelCreatorRoomPrefab.HydraLair, "HydraLair", true, Load("Prefabs/People/QuestGiverApparition"));
		r.grimeContainerPrefab = Obj("GrimeContainer");
		r.grimeOnBlocksPrefab = Obj("GrimeOnBlocks");
		r.splashCreatorPrefab = Obj("SplashCreator");
		r.waterBubblesPrefab = Obj("WaterBubbles");
		r.waterContainerPrefab = Obj("WaterContainer");
		r.waterSurfacePoppingPrefab = Obj("WaterSurfacePopping");
		r.waterGlowPrefab = Obj("WaterGlow");
		r.fadeToBlackPrefab = Load("Prefabs/LevelCreator/FadeToBlack");
		r.wallBlockPrefab = Load("Prefabs/LevelCreator/WallBlock");
		HydraManager m = Add<HydraManager>("HydraManager", null, "HydraManager");
		// Three empty slots. This factory places no hydra in them.
		m.hydras = new Hydra[3];
		m.musicA = Sound("MusicA", m.transform); m.musicB = Sound("MusicB", m.transform);
		m.fanfareA = Sound("FanfareA", m.transform); m.fanfareB = Sound("FanfareB", m.transform);
		r.managerPrefab = m.gameObject;
		// The hydra prefab must be built before the line that reads its head's vomit prefab.
		r.hydraPrefab = Hydra();
		HydraWaterDamageTrigger w = Add<HydraWaterDamageTrigger>("HydraWaterDamageTrigger");
		BoxCollider2D pool = w.gameObject.AddComponent<BoxCollider2D>();
		pool.isTrigger = true;
		// The pool's trigger is 12 units wide and 2.5 units tall.
		pool.size = new Vector2(12f, 2.5f);
		// The water trigger reuses the explosion built for the hydra's vomit. This depends on
		// Hydra() setting head.vomitPrefab before it returns.
		w.explosionPrefab = r.hydraPrefab.GetComponent<Hydra>().head.vomitPrefab.GetComponent<HydraVomit>().explosionPrefab;
		r.waterDamageTriggerPrefab = w.gameObject;
		return r.gameObject;
	}

	// One head on a neck: the neck and head are the parts hit; the head spits vomit from its jaw and sways about its spot.
	static GameObject Hydra()
	{
		Hydra y = Add<Hydra>("Hydra");
		Transform t = y.transform;
		y.attackSpeed = 1f;
		y.bloodSplash = Particles("BloodSplash", t);
		y.vomitExplosion = Particles("VomitExplosion", t);
		// The neck is centred at y 2.5 with height 3, so it spans 1 to 4. The head is centred at y
		// 5 with height 2, so it spans 4 to 6. The two boxes meet at y 4.
		HydraBody neck = Part<HydraBody>("Neck", t, y, 0f, 2.5f, 1f, 3f);
		neck.part = HydraBodyPart.Body;
		HydraBody headBody = Part<HydraBody>("Head", t, y, 0f, 5f, 3.5f, 2f);
		headBody.part = HydraBodyPart.Head;
		// Each part's bodyAbove points at the other part.
		neck.bodyAbove = headBody;
		headBody.bodyAbove = neck;
		// The head component sits on the head part's own object. That is why hs, read from h, is
		// the head part's SpriteRenderer.
		HydraHead h = y.head = headBody.gameObject.AddComponent<HydraHead>();
		h.hydra = y;
		h.canVomit = true;
		// HeadSpot sits on the hydra root at the head's starting point (0, 5). Unlike the jaw and
		// spawn points, it does not move with the head.
		h.headSpot = At("HeadSpot", t, 0f, 5f);
		h.lookAtHelper = Obj("LookAtHelper", t);
		// The spawn and nose points are children of the head, so they follow it.
		h.vomitSpawnPoint = At("VomitSpawnPoint", h.transform, 0.5f, 0f);
		h.nosePoint = At("NosePoint", h.transform, 0.7f, 1f);
		h.vomitSound = Sound("Vomit", h.transform);
		h.hitSound = Sound("Hit", h.transform);
		h.deathSound = Sound("Death", h.transform);
		h.jaw = Add<HydraJaw>("Jaw", h.transform);
		h.jaw.spitSplash = Particles("SpitSplash", h.jaw.transform);
		h.jaw.sr = Sprite("HydraJawSprite", h.jaw.transform);
		h.jaw.enabled = false;
		h.headMovers = new HydraHeadMover[2];
		// This adds two movers on the head. The first has xAxis true and the second has it false,
		// so there is one mover for each axis.
		for (int i = 0; i < 2; i++)
		{
			h.headMovers[i] = h.gameObject.AddComponent<HydraHeadMover>();
			h.headMovers[i].head = h;
			h.headMovers[i].xAxis = i == 0;
		}
		HydraHeadFlinch f = h.gameObject.AddComponent<HydraHeadFlinch>();
		f.head = h;
		f.enabled = false;
		SpriteRenderer ns = neck.GetComponent<SpriteRenderer>(), hs = h.GetComponent<SpriteRenderer>();
		y.bodySpriteRenderers = new[] { ns };
		// Each array holds four sprites, and index 0 is the sprite the part already shows.
		y.bodySprites = new[] { ns.sprite, new UnityEngine.Sprite(), new UnityEngine.Sprite(), new UnityEngine.Sprite() };
		y.headSprites = new[] { hs.sprite, new UnityEngine.Sprite(), new UnityEngine.Sprite(), new UnityEngine.Sprite() };
		BossParts(y, t, ns, hs);
		// The vomit is built last, but before the lair's factory reads it through
		// head.vomitPrefab.
		h.vomitPrefab = Vomit();
		return y.gameObject;
	}

	static GameObject Vomit()
	{
		HydraVomit v = Add<HydraVomit>("HydraVomit");
		// The vomit's body is kinematic and its box is 0.5 by 0.5. Its explosion is a separate
		// top-level object that is referenced as a prefab.
		v.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		v.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		v.carrot = Obj("Carrot", v.transform);
		v.particles = Particles("Particles", v.transform);
		v.trailingParticles = Particles("Trail", v.transform);
		v.trailingParticles.gameObject.AddComponent<HydraVomitTrail>();
		HydraVomitExplosion e = Add<HydraVomitExplosion>("HydraVomitExplosion");
		e.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		v.explosionPrefab = e.gameObject;
		return v.gameObject;
	}

	// Jazza: a head and two balls hit as one, glowballs thrown from the head, swapper orbs cast from the body.
	static GameObject Jazza()
	{
		Jazza j = Add<Jazza>("Jazza");
		Transform t = j.transform;
		j.attackSpeed = 1f;
		j.gameObject.AddComponent<ObjectIsFlipping>();
		// A SpriteRenderer is added to the root and handed to ObjectAlwaysFacesHero in the same
		// statement.
		j.gameObject.AddComponent<ObjectAlwaysFacesHero>().spriteRenderer = j.gameObject.AddComponent<SpriteRenderer>();
		j.body = Add<JazzaBody>("Body", t);
		j.shaker = j.body.gameObject.AddComponent<JazzaShaker>();
		j.shaker.enabled = false;
		Obj("JazzaTag", t, "Jazza");
		// The head and balls are children of Body, at (0, 1) and at ±0.8 on x. Each uses Part's
		// default 1 by 1 box with a kinematic body.
		j.head = Part<JazzaBossBody>("Head", j.body.transform, j, 0f, 1f);
		j.frontBall = Part<JazzaBossBody>("FrontBall", j.body.transform, j, 0.8f, 0f);
		j.backBall = Part<JazzaBossBody>("BackBall", j.body.transform, j, -0.8f, 0f);
		foreach (JazzaBossBody b in new[] { j.head, j.frontBall, j.backBall })
		{
			b.blackParticles = Particles("BlackParticles", b.transform);
			b.deathExplosionSound = Sound("DeathExplosion", b.transform);
		}
		j.launchGlowballSound = Sound("LaunchGlowball", t);
		j.launchParticles = Particles("LaunchParticles", t);
		j.swapperOrbSpawnPoint = At("SwapperOrbSpawnPoint", t, 0f, 1.5f);
		j.swapperOrbInitSound = Sound("SwapperOrbInit", t);
		j.swapperOrbExplosion = Particles("SwapperOrbExplosion", t);
		// Four bruise particle systems go under the body, added to whatever bruiseParticles
		// already holds.
		for (int i = 0; i < 4; i++) j.bruiseParticles.Add(Particles("Bruise", j.body.transform));
		j.yelpSound = Sound("Yelp", t);
		j.bruiseEnabledSound = Sound("BruiseEnabled", t);
		j.bodyHitParticles = Particles("BodyHitParticles", t);
		j.fanfare = Sound("Fanfare", t);
		// The hero's katana point is 1.5 units left of Jazza's origin and 1 unit up.
		j.heroKatanaPosition = At("HeroKatanaPosition", t, -1.5f, 1f);
		BossParts(j, t, j.head.GetComponent<SpriteRenderer>(), j.frontBall.GetComponent<SpriteRenderer>(), j.backBall.GetComponent<SpriteRenderer>());
		JazzaGlowball g = Add<JazzaGlowball>("JazzaGlowball");
		// Unlike the vomit's body, the glowball's Rigidbody2D is left non-kinematic. Its circle
		// has radius 0.25.
		g.thisRigidbody2D = g.gameObject.AddComponent<Rigidbody2D>();
		g.thisCircleCollider2D = g.gameObject.AddComponent<CircleCollider2D>();
		g.thisCircleCollider2D.radius = 0.25f;
		g.spriteRenderer = g.gameObject.AddComponent<SpriteRenderer>();
		g.splashHit = Particles("SplashHit", g.transform);
		g.splashHitSound = Sound("SplashHit", g.transform);
		g.destroySound = Sound("Destroy", g.transform);
		j.glowballPrefab = g.gameObject;
		JazzaSwapperOrb o = Add<JazzaSwapperOrb>("JazzaSwapperOrb");
		o.beginMovingSound = Sound("BeginMoving", o.transform);
		o.contactClip = new AudioClip();
		o.floatingTextColor = Color.white;
		o.enabled = false;
		j.swapperOrbPrefab = o.gameObject;
		return j.gameObject;
	}

	// The cat grown big (a body taller than a hero, so a slash reaches it): the cat's own parts, plus a body hit by weapons, back spikes that fire, feet that land, a tail and blood.
	static GameObject RhinoCatBoss()
	{
		// The cat prefab is copied with Instantiate, and everything below changes the copy, not
		// the loaded prefab.
		GameObject g = Object.Instantiate(Load("Prefabs/RhinoCat"));
		g.name = "Mr Bigguns";
		g.layer = 8;
		Transform t = g.transform;
		RhinoCatBoss b = g.AddComponent<RhinoCatBoss>();
		b.rhinoCat = g.GetComponent<RhinoCat>();
		// Freezing rotation keeps the big cat upright under physics.
		g.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		b.head = b.rhinoCat.head.GetComponent<SpriteRenderer>();
		// The body's box is 3 wide and 3.5 tall, centred at y 1.25, so it spans -0.5 to 3. Its top
		// reaches well above the cat's origin.
		b.body = Part<RhinoCatBossBody>("Body", t, b, 0f, 1.25f, 3f, 3.5f, false).GetComponent<SpriteRenderer>();
		b.spikes = new List<SpriteRenderer> { Sprite("Spike", t), Sprite("Spike", t), Sprite("Spike", t) };
		// The three spikes sit at x -0.5, -0.2 and 0.1, all at y 0.8.
		for (int i = 0; i < 3; i++) b.spikes[i].transform.localPosition = new Vector3(-0.5f + i * 0.3f, 0.8f);
		b.shootSpikesSound = Sound("ShootSpikes", t);
		b.feetFloorCheckers.Add(At("FeetFloorChecker", t, 0f, -0.4f));
		b.feetLandingSound = Sound("FeetLanding", t);
		b.jumpParticles = Particles("JumpParticles", t);
		b.landingParticles = Particles("LandingParticles", t);
		b.bloodSplash = Particles("BloodSplash", t);
		b.squealSound = Sound("Squeal", t);
		b.deathSound = Sound("Death", t);
		b.bodyBloodSplash1 = Particles("BodyBloodSplash1", t); b.bodyBloodSplash2 = Particles("BodyBloodSplash2", t); b.bodyBloodSplash3 = Particles("BodyBloodSplash3", t);
		b.headBloodSplash1 = Particles("HeadBloodSplash1", t); b.headBloodSplash2 = Particles("HeadBloodSplash2", t); b.headBloodSplash3 = Particles("HeadBloodSplash3", t);
		// Four sprites are appended to each list the RhinoCatBoss component holds.
		for (int i = 0; i < 4; i++) { b.bodySprites.Add(new UnityEngine.Sprite()); b.headSprites.Add(new UnityEngine.Sprite()); }
		GameObject tailJoint = Obj("TailJoint", t);
		// The tail renderer hangs under a separate TailJoint child, and its polygon collider is a
		// trigger.
		b.tail = Sprite("Tail", tailJoint.transform).gameObject.AddComponent<RhinoCatTail>();
		b.tail.gameObject.AddComponent<PolygonCollider2D>().isTrigger = true;
		BossParts(b, t, b.body, b.head);
		RhinoCatSpikeProjectile s = Add<RhinoCatSpikeProjectile>("RhinoCatSpikeProjectile");
		BoxCollider2D sc = s.gameObject.AddComponent<BoxCollider2D>();
		sc.isTrigger = true;
		sc.size = new Vector2(0.3f, 0.3f);
		s.sprite = Sprite("Sprite", s.transform);
		s.carrot = Obj("Carrot", s.transform);
		s.hitSoundClip = new AudioClip();
		b.spikeProjectilePrefab = s.gameObject;
		// The copy is set active before it is returned.
		g.SetActive(true);
		return g;
	}

	static GameObject FinaleCC()
	{
		FinaleCC c = Add<FinaleCC>("FinaleCC", null, "FinaleCC");
		c.anchor = Obj("Anchor", c.transform);
		// The cutscene component starts disabled.
		c.enabled = false;
		return c.gameObject;
	}

	static GameObject FinaleManager()
	{
		FinaleManager m = Add<FinaleManager>("FinaleManager", null, "FinaleManager");
		m.eliteSpawnSound = Sound("EliteSpawn", m.transform);
		// Six monster kinds are loaded from Prefabs/Monsters in the order listed.
		foreach (string kind in new[] { "Archer", "Bloat", "Conductor", "FireMage", "FlailKnight", "Leaper" }) m.monsterPrefabs.Add(Load("Prefabs/Monsters/" + kind));
		return m.gameObject;
	}
}
