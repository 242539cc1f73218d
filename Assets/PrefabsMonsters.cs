// Prefabs of the nine monster kinds (bodies, arms, projectiles, state components) and what they drop or leave: coins, hearts, globes, souls, texts, gibs, splats.
using System.Collections.Generic;
using UnityEngine;
using static GameAssets;

/// <summary>
/// Registers builders for the nine monster kinds and their drops. Scene fills the level creator's
/// monster list and gives the UI its pool, shared particles and elite health bar holder. Every
/// monster goes through Monster&lt;T&gt;, which builds the shared body, places child points from
/// the box's width and height, adds sounds, elite parts and inactive gibs, then adds the kind's
/// component T last and returns it. Each kind's builder then links that component back to the
/// Monster and adds its arms, projectiles and mostly disabled state components. Small helpers place
/// children (At, Sprite), add colliders (Box) and build the falling loot bodies (Loot).
/// </summary>
public static class PrefabsMonsters
{
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/Monsters/Archer", Archer);
		StandIn.RegisterPrefab("Prefabs/Monsters/Bloat", Bloat);
		StandIn.RegisterPrefab("Prefabs/Monsters/Conductor", Conductor);
		StandIn.RegisterPrefab("Prefabs/Monsters/FireMage", FireMage);
		StandIn.RegisterPrefab("Prefabs/Monsters/FlailKnight", FlailKnight);
		StandIn.RegisterPrefab("Prefabs/Monsters/Feeler", Feeler);
		StandIn.RegisterPrefab("Prefabs/Monsters/Leaper", Leaper);
		StandIn.RegisterPrefab("Prefabs/Monsters/Ogre", Ogre);
		StandIn.RegisterPrefab("Prefabs/Monsters/Zaerie", Zaerie);
		StandIn.RegisterPrefab("Prefabs/Coin", Coin);
		StandIn.RegisterPrefab("Prefabs/Heart", Heart);
		StandIn.RegisterPrefab("Prefabs/HealthGlobe", HealthGlobe);
		StandIn.RegisterPrefab("Prefabs/Soul", Soul);
		StandIn.RegisterPrefab("Prefabs/FloatingText", FloatingText);
		StandIn.RegisterPrefab("Prefabs/MonsterExclamation", () => { GameObject g = Sprite("MonsterExclamation", null).gameObject; g.AddComponent<MonsterExclamation>(); return g; });
		StandIn.RegisterPrefab("Prefabs/BombScorchMark", () => Decal("BombScorchMark"));
		StandIn.RegisterPrefab("Prefabs/CreatureOnFire", () => { CreatureOnFire f = Add<CreatureOnFire>("CreatureOnFire"); f.ps = f.gameObject.AddComponent<ParticleSystem>(); return f.gameObject; });
		StandIn.RegisterPrefab("Prefabs/CreatureHealthBarGuiTexture", () => Texture("CreatureHealthBarGuiTexture", null).gameObject);
		StandIn.RegisterPrefab("Prefabs/ZaerieExplosion", ZaerieExplosion);
	}

	// What fights and drops need on the scene: the monsters rooms draw from, the pool, shared particles, the holder of elite health bars.
	public static void Scene(MyUI ui, LevelCreator lc)
	{
		// Kinds are added in this order, each loaded by path, so all nine must be registered
		// before Scene runs.
		foreach (string kind in new[] { "Archer", "Bloat", "Conductor", "FireMage", "FlailKnight", "Feeler", "Leaper", "Ogre", "Zaerie" })
			lc.monsterPrefabs.Add(Load("Prefabs/Monsters/" + kind));
		Transform u = ui.transform;
		PoolManager p = ui.poolManager = Add<PoolManager>("PoolManager", u);
		// A Hero must already be in the scene: FindObjectOfType returns null otherwise, and p.hero
		// is used again below to parent the ogre stun particles.
		p.hero = Object.FindObjectOfType<Hero>();
		// The pool's bottle is the Ogre prefab's own bottlePrefab, the object OgreBottle built.
		p.ogreBottlePrefab = Load("Prefabs/Monsters/Ogre").GetComponent<Ogre>().bottlePrefab;
		ui.bloodSplash = Particles("BloodSplash", u);
		ui.bloodSplashEffect = Particles("BloodSplashEffect", u);
		ui.archerKnockbackSparks = Particles("ArcherKnockbackSparks", u);
		ui.bloatExplosionParticles = Particles("BloatExplosionParticles", u);
		ui.conductorGhost = Particles("ConductorGhost", u);
		ui.lightningSparksHit = Particles("LightningSparksHit", u);
		// The mouth particles sit under a FeelerMouth object made in the same call.
		ui.feelerMouthParticles = Particles("FeelerMouthParticles", Obj("FeelerMouth", u).transform);
		ui.creatureHealthBars = Obj("CreatureHealthBars", u).transform;
		ui.stunOverlay = Texture("StunOverlay", u);
		ui.stunOverlay.gameObject.SetActive(false);
		p.hero.ogreStunParticles = Particles("OgreStunParticles", p.hero.transform);
		p.hero.bellyButtonPoint = Obj("BellyButtonPoint", p.hero.transform);
		Add<ParticleManager>("ParticleManager", u).smokePuffs = Particles("SmokePuffs", u);
	}

	static GameObject At(string name, Transform parent, float x, float y)
	{
		GameObject g = Obj(name, parent);
		// x and y become the local position, with z fixed at 0.
		g.transform.localPosition = new Vector3(x, y, 0f);
		return g;
	}

	static SpriteRenderer Sprite(string name, Transform parent, float x = 0f, float y = 0f)
	{
		SpriteRenderer s = At(name, parent, x, y).AddComponent<SpriteRenderer>();
		s.sprite = new UnityEngine.Sprite();
		return s;
	}

	/// <summary>
	/// w sets a box's width or, for a circle, its diameter, so Box&lt;CircleCollider2D&gt;(g, 6, 6,
	/// true) gives radius 3. h only matters for boxes, and other collider types get only isTrigger.
	/// </summary>
	static T Box<T>(GameObject g, float w, float h, bool trigger) where T : Collider2D
	{
		T c = g.AddComponent<T>();
		c.isTrigger = trigger;
		if (c is BoxCollider2D b) b.size = new Vector2(w, h);
		if (c is CircleCollider2D r) r.radius = w / 2f;
		return c;
	}

	static GameObject Decal(string name)
	{
		GameObject g = Sprite(name, null).gameObject;
		Decal d = g.AddComponent<Decal>();
		// The Decal component refers to itself through thisDecal.
		d.thisDecal = d;
		return g;
	}

	// The body every kind shares: a w x h box on the monster layer, with its checks, marks, sounds, flinch, flash, facing, elite parts and gibs.
	static T Monster<T>(string name, MonsterType type, float w, float h, bool patrols = true) where T : Component
	{
		// The Monster component is added first, with the Monster tag; T is added only at the end,
		// after every shared part exists.
		Monster m = Add<Monster>(name, null, "Monster");
		GameObject g = m.gameObject;
		Transform t = g.transform;
		// Layer 8 is also used for the flail knight's ball.
		g.layer = 8;
		m.monsterType = type;
		m.baseMoveSpeed = 1.5f;
		m.spriteRenderer = g.AddComponent<SpriteRenderer>();
		m.spriteRenderer.sprite = new UnityEngine.Sprite();
		// Rotation is frozen so the body stays upright under physics.
		g.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		BoxCollider2D box = Box<BoxCollider2D>(g, w, h, false);
		m.monsterIsStunned = g.AddComponent<MonsterIsStunned>();
		g.AddComponent<MonsterIsFlinching2>();
		g.AddComponent<SpriteHitFlasher>().spriteDatas = new[] { new SpriteData { spriteRenderer = m.spriteRenderer } };
		g.AddComponent<ObjectIsFlipping>();
		// Facing the hero starts disabled.
		MonsterAlwaysFacesHero f = g.AddComponent<MonsterAlwaysFacesHero>();
		f.monster = m;
		f.enabled = false;
		// Feeler and Zaerie pass false and get no patrolling component, and neither builder
		// fetches one.
		if (patrols) g.AddComponent<MonsterIsPatrolling>();
		// Points come from the box size. For a 1 by 2 body: Neck (0, 1), FloatingTextSpawnPoint
		// (0, 1.3), RedArrowPosition (0, 1.5), MonsterBodyCheck (0.6, 0) and FutureFloorCheck
		// (0.6, -1.2). Both checks sit 0.1 past the front edge; the floor check is also 0.2 below
		// the feet.
		m.neck = At("Neck", t, 0f, h / 2f);
		m.floatingTextSpawnPoint = At("FloatingTextSpawnPoint", t, 0f, h / 2f + 0.3f);
		m.redArrowPosition = At("RedArrowPosition", t, 0f, h / 2f + 0.5f);
		m.monsterBodyCheck = At("MonsterBodyCheck", t, w / 2f + 0.1f, 0f);
		m.futureFloorCheck = At("FutureFloorCheck", t, w / 2f + 0.1f, -h / 2f - 0.2f);
		m.exclamationSound = Sound("ExclamationSound", t);
		m.hitAudioSource = Sound("HitSound", t);
		m.eliteGlow = Sprite("EliteGlow", t);
		m.eliteGlow.gameObject.SetActive(false);
		m.eliteHealthBar = Add<CreatureHealthBar>("EliteHealthBar", t);
		// The elite bar is sized against the body box made above.
		m.eliteHealthBar.coll = box;
		m.eliteHealthBar.creature = m;
		m.eliteHealthBar.gameObject.SetActive(false);
		m.gibs = Gibs(name);
		return g.AddComponent<T>();
	}

	// Hidden under the monster until it is slain: a head and a body piece that fall and splat.
	static GameObject Gibs(string name)
	{
		GibContainer c = Add<GibContainer>(name + "Gibs");
		c.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		foreach (string piece in new[] { "Head", "Body" })
		{
			// Head sits 0.5 above the container's origin and Body at it. Each piece is tagged Gib
			// on layer 22, with its own body, 0.4 box and sound.
			Gib gib = Sprite(piece, c.transform, 0f, piece == "Head" ? 0.5f : 0f).gameObject.AddComponent<Gib>();
			gib.gameObject.tag = "Gib";
			gib.gameObject.layer = 22;
			gib.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
			gib.gameObject.AddComponent<Rigidbody2D>();
			Box<BoxCollider2D>(gib.gameObject, 0.4f, 0.4f, false);
			gib.gibContainer = c;
			gib.centerPoint = gib.gameObject;
		}
		// Find looks up the child by the name Head given in the loop, so renaming that piece
		// breaks this lookup.
		c.head = c.transform.Find("Head").gameObject;
		c.gameObject.SetActive(false);
		return c.gameObject;
	}

	static GameObject Archer()
	{
		Archer a = Monster<Archer>("Archer", MonsterType.Archer, 1f, 2f);
		Transform t = a.transform;
		a.monster = a.GetComponent<Monster>();
		// Clears the hit sound Monster set up. The HitSound child still exists, but the monster no
		// longer refers to it; the archer keeps its own TakingDamage sound.
		a.monster.hitAudioSource = null;
		a.takingDamageAudioSource = Sound("TakingDamage", t);
		a.smackSound = Sound("Smack", t);
		a.monsterAlwaysFacesHero = a.GetComponent<MonsterAlwaysFacesHero>();
		a.monsterIsPatrolling = a.GetComponent<MonsterIsPatrolling>();
		// Offsets chain: with no rotation, the bow sits at (1.3, 0.3) and the arrow tip at (1.5,
		// 0.3) in body space.
		a.leftShoulder = At("LeftShoulder", t, 0.3f, 0.3f);
		a.bow = At("Bow", a.leftShoulder.transform, 1f, 0f);
		a.arrowTip = At("ArrowTip", a.bow.transform, 0.2f, 0f);
		// The arrow's length is its y axis, so it lies turned a quarter back along the arm; a flying arrow heads along its own y.
		a.fakeArrow = Sprite("FakeArrow", a.leftShoulder.transform, 1.8f, 0f).gameObject;
		a.fakeArrow.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
		a.fakeArrow.AddComponent<ArcherArrowFake>();
		a.fakeArrow.SetActive(false);
		a.rightShoulder = At("RightShoulder", t, -0.3f, 0.3f);
		a.rightArm = At("RightArm", a.rightShoulder.transform, 0f, -0.3f);
		a.rightArmCarrot = At("RightArmCarrot", t, 0.9f, 0.3f);
		// A disabled trigger circle of radius 0.5 at (0.5, 0).
		a.heroBodyCheck = Box<CircleCollider2D>(At("HeroBodyCheck", t, 0.5f, 0f), 1f, 1f, true);
		a.heroBodyCheck.enabled = false;
		a.gameObject.AddComponent<ArcherIsAimingAtHero>().archer = a;
		a.gameObject.AddComponent<ArcherIsPullingBack>().archer = a;
		// The chained assignment disables both state components in one statement.
		a.GetComponent<ArcherIsAimingAtHero>().enabled = a.GetComponent<ArcherIsPullingBack>().enabled = false;
		// The arrow prefab is a separate top-level object.
		a.arrowPrefab = Arrow();
		return a.gameObject;
	}

	static GameObject Arrow()
	{
		ArcherArrow a = Add<ArcherArrow>("ArcherArrow", null, "ArcherArrow");
		a.thisSpriteRenderer = a.gameObject.AddComponent<SpriteRenderer>();
		a.thisRigidbody2D = a.gameObject.AddComponent<Rigidbody2D>();
		a.thisRigidbody2D.gravityScale = 0f;
		// A solid circle of radius 0.1, with no gravity on the body.
		a.thisCircleCollider2D = Box<CircleCollider2D>(a.gameObject, 0.2f, 0.2f, false);
		// The carrot lies 1 along local y, the arrow's length axis.
		a.carrot = At("Carrot", a.transform, 0f, 1f).transform;
		a.launchSound = Sound("Launch", a.transform);
		a.makingContactAudioSource = Sound("Contact", a.transform);
		return a.gameObject;
	}

	static GameObject Bloat()
	{
		Bloat b = Monster<Bloat>("Bloat", MonsterType.Bloat, 1.2f, 1.2f);
		Transform t = b.transform;
		b.monster = b.GetComponent<Monster>();
		b.thisBloat = b;
		b.spriteRenderer = b.monster.spriteRenderer;
		b.monsterIsPatrolling = b.GetComponent<MonsterIsPatrolling>();
		// The bloat's neck is the same object Monster made, at (0, 0.6) for this 1.2 by 1.2 body.
		b.neck = b.monster.neck;
		b.neckZMin = -10f;
		b.neckZMax = 10f;
		b.rightArm = At("RightArm", t, 0.5f, 0f);
		b.leftArm = At("LeftArm", t, -0.5f, 0f);
		b.armZ = 20f;
		b.dagger = Sprite("Dagger", b.rightArm.transform, 0.3f, 0f).gameObject;
		b.suicideDaggerLocalPosition = new Vector3(0.2f, 0.2f, 0f);
		b.animationKeyframes = new List<Vector2> { new Vector2(90f, 0.3f), new Vector2(60f, 0.2f), new Vector2(90f, 0.2f), new Vector2(60f, 0.2f), new Vector2(90f, 0.6f) };
		b.airDuration = 0.5f;
		b.tapSound = Sound("Tap", t);
		b.fastClickingSound = Sound("FastClicking", t);
		b.jumpSound = Sound("Jump", t);
		// Its gibs carry the gas: a collider and particles on a child of each piece.
		foreach (Gib gib in b.monster.gibs.GetComponentsInChildren<Gib>(true))
		{
			BloatGib g = gib.bloatGib = Add<BloatGib>("Gas", gib.transform);
			g.gameObject.layer = 22;
			g.thisGib = g;
			g.thisParticleSystem = g.gameObject.AddComponent<ParticleSystem>();
			g.otherCollider = g.gameObject.AddComponent<PolygonCollider2D>();
			// A 1 by 1 square centred on the gas object.
			g.otherCollider.points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		}
		return b.gameObject;
	}

	static GameObject Conductor()
	{
		Conductor c = Monster<Conductor>("Conductor", MonsterType.Conductor, 1f, 2f);
		Transform t = c.transform;
		c.monster = c.GetComponent<Monster>();
		c.thisConductor = c;
		c.spriteRenderer = c.monster.spriteRenderer;
		c.monsterIsPatrolling = c.GetComponent<MonsterIsPatrolling>();
		// Visibility points sit 1 above and 1 below the centre, at the top and bottom of the 1 by
		// 2 body.
		c.visibilityPoints.Add(At("VisibilityPointTop", t, 0f, 1f));
		c.visibilityPoints.Add(At("VisibilityPointBottom", t, 0f, -1f));
		c.rightShoulder = At("RightShoulder", t, 0.4f, 0.4f);
		c.leftShoulder = At("LeftShoulder", t, -0.4f, 0.4f);
		c.lightningSpawnPoint = At("LightningSpawnPoint", t, 0.8f, 0.4f);
		c.sparksHit = Particles("SparksHit", t);
		c.earSparks = Particles("EarSparks", t);
		c.chargingSound = Sound("Charging", t);
		c.conductorGradient = c.gameObject.AddComponent<ConductorGradient>();
		c.conductorGradient.circleGradient = Sprite("CircleGradient", t);
		c.conductorGradient.enabled = false;
		c.gameObject.AddComponent<ConductorIsLoweringArms>().conductor = c;
		c.GetComponent<ConductorIsLoweringArms>().enabled = false;
		// The lightning prefab is a top-level group with a carrot and a single bolt sprite in its
		// bolts list.
		LightningBoltGroup l = Add<LightningBoltGroup>("LightningBoltGroup", null, "LightningBoltGroup");
		l.carrot = Obj("Carrot", l.transform);
		l.bolts.Add(Sprite("Bolt", l.transform));
		c.lightningBoltGroupPrefab = l.gameObject;
		return c.gameObject;
	}

	static GameObject FireMage()
	{
		FireMage f = Monster<FireMage>("FireMage", MonsterType.FireMage, 1f, 2f);
		Transform t = f.transform;
		f.monster = f.GetComponent<Monster>();
		f.spriteRenderer = f.monster.spriteRenderer;
		f.monsterIsPatrolling = f.GetComponent<MonsterIsPatrolling>();
		f.leftShoulder = At("LeftShoulder", t, -0.4f, 0.4f);
		f.rightShoulder = At("RightShoulder", t, 0.4f, 0.4f);
		// Vector3 is a struct, so both shoulders get their own copy of the z 150 rotation.
		f.rightShoulderRaisedLocalEulers = f.leftShoulderRaisedLocalEulers = new Vector3(0f, 0f, 150f);
		f.isRaisingArms = f.gameObject.AddComponent<FireMageIsRaisingArms>();
		f.isRaisingArms.fireMage = f;
		f.isRaisingArms.enabled = false;
		f.isLoweringArms = f.gameObject.AddComponent<FireMageIsLoweringArms>();
		f.isLoweringArms.fireMage = f;
		f.isLoweringArms.enabled = false;
		// The floating component stays enabled and gets a new SpriteContainer child.
		f.gameObject.AddComponent<FireMageIsFloating>().spriteContainer = Obj("SpriteContainer", t);
		FireMageFlameBall b = Add<FireMageFlameBall>("FireMageFlameBall", null, "FireMageFlameBall");
		b.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		// A trigger circle of radius 0.25.
		Box<CircleCollider2D>(b.gameObject, 0.5f, 0.5f, true);
		b.carrot = Obj("Carrot", b.transform);
		b.particles = Particles("Particles", b.transform);
		b.fireMageFlameBallParticles = b.particles.gameObject.AddComponent<FireMageFlameBallParticles>();
		FireMageFlameBallExplosion e = Add<FireMageFlameBallExplosion>("FireMageFlameBallExplosion");
		e.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		e.circle = Sprite("Circle", e.transform);
		b.explosionPrefab = e.gameObject;
		// Stored as the flame ball component, not its GameObject.
		f.flameBallPrefab = b;
		return f.gameObject;
	}

	static GameObject FlailKnight()
	{
		FlailKnight k = Monster<FlailKnight>("FlailKnight", MonsterType.FlailKnight, 1f, 2f);
		Transform t = k.transform;
		k.monster = k.GetComponent<Monster>();
		k.spriteRenderer = k.monster.spriteRenderer;
		k.leftArm = At("LeftArm", t, -0.4f, 0.3f);
		k.airDuration = 0.5f;
		k.jumpSound = Sound("Jump", t);
		// The spinner is a child of the knight and is disabled at the end; the three links and the
		// ball are children of the spinner.
		FlailKnightBallSpinner s = k.spinner = Add<FlailKnightBallSpinner>("Spinner", t);
		s.knight = k;
		s.rotationSpeed = 540f;
		s.duration = 0.4f;
		s.distance = 2f;
		s.spinStartSound = Sound("SpinStart", s.transform);
		for (int i = 0; i < 3; i++)
		{
			GameObject link = Sprite("Link", s.transform).gameObject;
			link.tag = "FlailKnightLink";
			s.links.Add(link);
		}
		// The ball shares the monsters' layer 8 and has a trigger circle of radius 0.3.
		FlailKnightBall b = s.ball = Sprite("Ball", s.transform).gameObject.AddComponent<FlailKnightBall>();
		b.tag = "FlailKnightBall";
		b.gameObject.layer = 8;
		b.flailKnight = k;
		b.glow = Sprite("Glow", b.transform);
		b.hitSound = Sound("Hit", b.transform);
		b.wooshSound = Sound("Woosh", b.transform);
		Box<CircleCollider2D>(b.gameObject, 0.6f, 0.6f, true);
		s.enabled = false;
		return k.gameObject;
	}

	static GameObject Feeler()
	{
		Feeler f = Monster<Feeler>("Feeler", MonsterType.Feeler, 1f, 1f, false);
		Transform t = f.transform;
		f.monster = f.GetComponent<Monster>();
		f.thisRigidbody = f.GetComponent<Rigidbody2D>();
		// The tongue hangs off the neck, so on this 1 by 1 body it starts at (0.3, 0.5). Its tip
		// is 1 further along, and ShieldTipPoint sits exactly on the tip.
		f.tongue = At("Tongue", f.monster.neck.transform, 0.3f, 0f);
		f.tongueSpriteRenderer = f.tongue.AddComponent<SpriteRenderer>();
		f.tongueSpriteRenderer.sprite = new UnityEngine.Sprite();
		f.tongueScalePerUnit = 1f;
		f.tongueTip = At("TongueTip", f.tongue.transform, 1f, 0f);
		f.tongueTargetPoint = Obj("TongueTargetPoint", t);
		f.shieldTipPoint = At("ShieldTipPoint", f.tongueTip.transform, 0f, 0f);
		f.rightShoulder = At("RightWing", t, 0.3f, 0.3f);
		f.leftShoulder = At("LeftWing", t, -0.3f, 0.3f);
		f.rightWingInitialZRotation = 30f;
		f.leftWingInitialZRotation = -30f;
		f.flap = true;
		f.wingDuration = 0.3f;
		f.wingDurationFastAdjuster = 0.5f;
		// Four diagonal offsets, 2 along each axis.
		f.checks = new List<Vector2> { new Vector2(2f, 2f), new Vector2(-2f, 2f), new Vector2(2f, -2f), new Vector2(-2f, -2f) };
		f.movementDistanceCheckDistance = 1f;
		f.movementCheckRadius = 0.5f;
		f.tongueDuration = 0.3f;
		f.pullingHeroDurationMultiplier = 2f;
		f.cooldownDuration = 2f;
		f.gravityDuration = 1f;
		f.gravityMin = -0.05f;
		f.gravityMax = 0.05f;
		f.tongueExtendExclaimDelay = 0.5f;
		f.tongueExtendSound = Sound("TongueExtend", t);
		f.tongueLatchSound = Sound("TongueLatch", t);
		f.tongueRetractSound = Sound("TongueRetract", t);
		f.constrictSound = Sound("Constrict", t);
		return f.gameObject;
	}

	static GameObject Leaper()
	{
		Leaper l = Monster<Leaper>("Leaper", MonsterType.Leaper, 1f, 1.5f);
		Transform t = l.transform;
		l.monster = l.GetComponent<Monster>();
		l.jumpSound = Sound("Jump", t);
		l.catchingBreathSound = Sound("CatchingBreath", t);
		l.jumpSparks = Particles("JumpSparks", t);
		// A disabled trigger circle of radius 3 at (1, 0).
		l.heroCheckPoint = Box<CircleCollider2D>(At("HeroCheckPoint", t, 1f, 0f), 6f, 6f, true);
		l.heroCheckPoint.enabled = false;
		l.monsterIsWalkingToTarget = l.gameObject.AddComponent<MonsterIsWalkingToTarget>();
		l.monsterIsWalkingToTarget.enabled = false;
		// Arm returns the arm and fills the matching blade field through out.
		l.leftArm = Arm(l, "LeftArm", -0.4f, out l.leftBlade);
		l.rightArm = Arm(l, "RightArm", 0.4f, out l.rightBlade);
		// MonsterIsWalking is added disabled, like MonsterIsWalkingToTarget above.
		l.gameObject.AddComponent<MonsterIsWalking>().enabled = false;
		Add<TalkingPoint>("TalkingPoint", t).vocalSource = Sound("Vocal", t);
		return l.gameObject;
	}

	static LeaperArm Arm(Leaper l, string name, float x, out LeaperBlade blade)
	{
		LeaperArm a = Sprite(name, l.transform, x, 0.3f).gameObject.AddComponent<LeaperArm>();
		a.leaper = l;
		a.duration = 0.6f;
		a.fastDuration = 0.2f;
		blade = Sprite("Blade", a.transform).gameObject.AddComponent<LeaperBlade>();
		blade.leaper = l;
		// The blade's points lie 0.2 and 1.2 along it, 1 unit apart; the blade component starts
		// disabled.
		blade.pointA = At("PointA", blade.transform, 0.2f, 0f);
		blade.pointB = At("PointB", blade.transform, 1.2f, 0f);
		blade.enabled = false;
		return a;
	}

	static GameObject Ogre()
	{
		Ogre o = Monster<Ogre>("Ogre", MonsterType.Ogre, 1.5f, 2.5f);
		Transform t = o.transform;
		o.monster = o.GetComponent<Monster>();
		o.spriteRenderer = o.monster.spriteRenderer;
		o.rightArm = At("RightArm", t, 0.6f, 0.6f);
		// With no rotation, the spawn point sits at (0.6, 1.4) in body space.
		o.bottleSpawnPoint = At("BottleSpawnPoint", o.rightArm.transform, 0f, 0.8f);
		o.leftArm = At("LeftArm", t, -0.6f, 0.6f);
		o.bottleThrowSound = Sound("BottleThrow", t);
		// Holding the bottle stays enabled while throwing starts disabled.
		o.gameObject.AddComponent<OgreIsHoldingBottle>().ogre = o;
		o.gameObject.AddComponent<OgreIsThrowingBottle>().enabled = false;
		o.bottlePrefab = OgreBottle();
		return o.gameObject;
	}

	// The stun bottle the pool hands to ogres (PoolManager.ogreBottlePrefab).
	static GameObject OgreBottle()
	{
		OgreBottle b = Add<OgreBottle>("OgreBottle");
		b.spritesContainer = Obj("Sprites", b.transform);
		b.mainSpriteRenderer = Sprite("Bottle", b.spritesContainer.transform);
		b.trail = Particles("Trail", b.transform);
		b.rotationSpeed = 360f;
		b.gameObject.AddComponent<Rigidbody2D>();
		// A trigger circle of radius 0.2 that starts disabled, on a dynamic body.
		Box<CircleCollider2D>(b.gameObject, 0.4f, 0.4f, true).enabled = false;
		OgreBottleExplosion e = Add<OgreBottleExplosion>("OgreBottleExplosion");
		e.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		e.gradient = Sprite("Gradient", e.transform);
		b.explosionPrefab = e.gameObject;
		b.gameObject.SetActive(false);
		return b.gameObject;
	}

	static GameObject Zaerie()
	{
		Zaerie z = Monster<Zaerie>("Zaerie", MonsterType.Zaerie, 1f, 1f, false);
		Transform t = z.transform;
		z.monster = z.GetComponent<Monster>();
		z.thisRigidbody2D = z.GetComponent<Rigidbody2D>();
		// No gravity on this body; Zaerie also passes false and gets no patrolling.
		z.thisRigidbody2D.gravityScale = 0f;
		// The facing component Monster added gets a link to this Zaerie.
		z.GetComponent<MonsterAlwaysFacesHero>().zaerie = z;
		z.flip = z.GetComponent<ObjectIsFlipping>();
		z.bodyContainerSpriteRenderer = Sprite("Body", t);
		z.rightArm = At("RightArm", t, 0.4f, 0f);
		z.handSaw = Sprite("HandSaw", z.rightArm.transform, 0.6f, 0f).gameObject.AddComponent<ZaerieHandSaw>();
		z.handSaw.zaerie = z;
		z.handSaw.sparks = Particles("Sparks", z.handSaw.transform);
		z.handSaw.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		// A solid circle of radius 0.3 on the saw.
		Box<CircleCollider2D>(z.handSaw.gameObject, 0.6f, 0.6f, false);
		z.handSawSpinSpeed = 720f;
		z.bounceSound = Sound("Bounce", t);
		z.deathSound = Sound("Death", t);
		z.flame = Particles("Flame", t);
		z.healthSmoke = Particles("HealthSmoke", t);
		return z.gameObject;
	}

	static GameObject ZaerieExplosion()
	{
		ZaerieExplosion e = Add<ZaerieExplosion>("ZaerieExplosion");
		// Carries PooledObject, like the coin, soul and floating text.
		e.gameObject.AddComponent<PooledObject>();
		e.gradient = Sprite("Gradient", e.transform);
		e.orangeExplosion = Particles("OrangeExplosion", e.transform);
		e.smoke = Particles("Smoke", e.transform);
		e.thisAudioSource = Sound("Explosion", e.transform);
		return e.gameObject;
	}

	// A loot body: a small solid box on the loot layer that falls and rests on blocks.
	static GameObject Loot(string name, string tag, float size)
	{
		GameObject g = Sprite(name, null).gameObject;
		g.tag = tag;
		// Layer 9, rotation frozen, and a solid square of the given size.
		g.layer = 9;
		g.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		Box<BoxCollider2D>(g, size, size, false);
		return g;
	}

	static GameObject Coin()
	{
		Coin c = Loot("Coin", "Coin", 0.3f).AddComponent<Coin>();
		c.gameObject.AddComponent<PooledObject>();
		c.spriteRenderer = c.GetComponent<SpriteRenderer>();
		c.thisRigidbody2D = c.GetComponent<Rigidbody2D>();
		c.thisAudioSource = c.gameObject.AddComponent<AudioSource>();
		c.hitBlockSound = Sound("HitBlock", c.transform);
		CoinTriggerHandler h = Add<CoinTriggerHandler>("Trigger", c.transform);
		h.coin = c;
		// The child trigger is 1 by 1 against the coin's 0.3 body, so its pickup area is larger
		// than the coin itself.
		Box<BoxCollider2D>(h.gameObject, 1f, 1f, true);
		CoinPickupSparkles s = Add<CoinPickupSparkles>("CoinPickupSparkles");
		s.circleGradient = Sprite("CircleGradient", s.transform);
		c.pickupSparklesPrefab = s.gameObject;
		return c.gameObject;
	}

	static GameObject Heart()
	{
		Heart h = Loot("Heart", "Heart", 0.3f).AddComponent<Heart>();
		h.spriteRenderer = h.GetComponent<SpriteRenderer>();
		// The heart ends up with three colliders on one object: Loot's solid 0.3 box, a solid
		// circle of radius 0.15 kept as physicalCircleCollider, and a 1 by 1 trigger.
		h.physicalCircleCollider = Box<CircleCollider2D>(h.gameObject, 0.3f, 0.3f, false);
		Box<BoxCollider2D>(h.gameObject, 1f, 1f, true);
		h.pickupSound = new AudioClip();
		h.pickupPrefab = Particles("HeartPickup", null).gameObject;
		return h.gameObject;
	}

	static GameObject HealthGlobe()
	{
		HealthGlobe g = Loot("HealthGlobe", "HealthGlobe", 0.4f).AddComponent<HealthGlobe>();
		g.container = Obj("Container", g.transform);
		g.top = Sprite("Top", g.container.transform);
		g.bot = Sprite("Bot", g.container.transform);
		HealthGlobeTrigger tr = Add<HealthGlobeTrigger>("Trigger", g.transform);
		tr.globe = g;
		// As with the coin, a 1 by 1 trigger child around the 0.4 body.
		Box<BoxCollider2D>(tr.gameObject, 1f, 1f, true);
		return g.gameObject;
	}

	static GameObject Soul()
	{
		Soul s = Add<Soul>("Soul", null, "Soul");
		s.gameObject.AddComponent<PooledObject>();
		// A kinematic body whose main particle system sits on the soul itself.
		s.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		s.mainParticles = s.gameObject.AddComponent<ParticleSystem>();
		s.trailParticles = Particles("Trail", s.transform);
		SoulLevelUpExplosion e = Add<SoulLevelUpExplosion>("SoulLevelUpExplosion");
		e.circleA = Sprite("CircleA", e.transform);
		e.circleB = Sprite("CircleB", e.transform);
		e.levelUpText = Texture("LevelUpText", e.transform);
		e.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		s.levelUpExplosionPrefab = e.gameObject;
		return s.gameObject;
	}

	static GameObject FloatingText()
	{
		FloatingText f = Add<FloatingText>("FloatingText");
		f.gameObject.AddComponent<PooledObject>();
		// text and thisGuiText refer to the same GUIText.
		f.text = f.thisGuiText = f.gameObject.AddComponent<GUIText>();
		// The anchor is a separate top-level object with a Rigidbody2D, held as rigidbodyPrefab.
		GameObject anchor = Obj("FloatingTextAnchor");
		anchor.AddComponent<Rigidbody2D>();
		f.rigidbodyPrefab = anchor;
		return f.gameObject;
	}
}
