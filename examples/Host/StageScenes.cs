// StageScenes: the stage scenes "Stage1" and "Stage2" (StartupLoadingMgr loads "Stage" + the level
// selected). Each builds blank placeholders for the stage scripts, wired the way they read them, and
// a prefab for every name the landscape and CreateCollectableItems place.
using System;
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;
using static SceneKit;

public static class StageScenes
{
	static readonly string[] DecoNames = {
		"Clover_01", "Clover_02", "Flower_01", "Flower_02", "Flower_03", "Flower_04",
		"Mushroom_01", "Mushroom_02", "Stone_01", "Stone_02", "Stone_03", "Stone_04"
	};
	static readonly string[] GrassNames = {
		"Grass_Small_01", "Grass_Small_02", "Grass_Small_03", "Grass_Medium_01", "Grass_Large_01",
		"grassprefab1", "grassprefab2", "grassprefab3"
	};
	static readonly string[] CollectableNames = { "note", "double_note", "coin", "firefly" };
	static readonly string[] CharacterClips = {
		"Blink", "Walk", "Jog", "Run", "JumpRise", "JumpFly", "JumpFall", "JumpSquash", "BallScaleUp", "BallScaleDown"
	};
	const int Costumes = 5;

	public static void Register()
	{
		for (int level = 1; level <= 2; level++)
		{
			string name = "Stage" + level;
			Engine.RegisterScene(name, () => Build(name));
		}
	}

	static void Build(string name)
	{
		// Everything but the HUD hangs under the StageController: leaving the stage destroys the
		// StageController's object and the HUD's, and so all of the stage.
		StageController stage = Make<StageController>(name);
		Transform root = stage.transform;

		DayCycle(stage);
		Items(root);
		Character(root);
		Camera cam = StageCamera(root);
		Landscape(root, cam);

		BlendPlane blend = Make<BlendPlane>("BlendPlane", root);
		blend.m_Animation = Anim(blend.gameObject, "FadeOut");

		Hud();
	}

	// ---- sky -----------------------------------------------------------------------------

	static void DayCycle(StageController stage)
	{
		float cycle = GlobalBalancingDataProvider.DayDuration + GlobalBalancingDataProvider.NightDuration;

		DayCycleController day = Make<DayCycleController>("DayCycle", stage.transform);
		DefaultClip(day.gameObject, "DayCycle", cycle);
		// Day, dusk, night, dawn: one colour more than change times.
		day.m_ChangeTime = new[] { 0.6f, 0.7f, 1.0f };
		day.m_FillColor = new[] { Color.white, new Color(1f, 0.7f, 0.5f), new Color(0.2f, 0.2f, 0.4f), Color.white };
		day.m_SkyColor = new[] { new Color(0.5f, 0.8f, 1f), new Color(1f, 0.6f, 0.4f), new Color(0.05f, 0.05f, 0.2f), new Color(0.5f, 0.8f, 1f) };
		day.m_SkyMat = Materials("Sky", 1)[0];
		day.m_Mats = Materials("Fill", 2);

		GameObject sun = Obj("Sun", day.transform);
		Set(stage, "m_SunAnimation", DefaultClip(sun, "DayNightCycle", cycle));
	}

	static Animation DefaultClip(GameObject go, string clipName, float length)
	{
		Animation anim = Anim(go, (clipName, length));
		anim.clip = anim[clipName].clip;
		return anim;
	}

	// ---- landscape -----------------------------------------------------------------------

	static void Landscape(Transform root, Camera cam)
	{
		GameObject master = Engine.Prefab("Spline");
		Add<RageSplineAsync>(master);
		Add<MeshCollider>(master);
		Add<NewBehaviourScript>(master);

		CreateLandscapeManager land = Make<CreateLandscapeManager>("Landscape", root);
		land.m_MasterSpline = master.GetComponent<RageSplineAsync>();
		land.cam = cam;
		land.m_Material = Materials("Landscape", 2);
		land.m_PhysicsMaterial = new[] { new PhysicMaterial("Ground"), new PhysicMaterial("Water") };
		SetAll(land, "m_HillMaterials", Materials("Hill", 2), "m_WaterMaterials", Materials("Water", 2));
	}

	/// <summary>ItemDestroyManager with a prefab for every name the landscape places.</summary>
	static void Items(Transform root)
	{
		List<GameObject> prefabs = new List<GameObject>();
		foreach (string n in DecoNames) prefabs.Add(Engine.Prefab(n));
		foreach (string n in GrassNames) prefabs.Add(Grass(n));
		prefabs.Add(Mushroom("Mushroom_Big_01", 200f));
		prefabs.Add(Mushroom("Mushroom_Small_01", 120f));
		prefabs.Add(ConeFlower("ConeFlower_01"));
		prefabs.Add(BerryBush("BerryBush_01"));
		prefabs.Add(CurlyStaff("CurlyStaff_01"));
		prefabs.Add(ConeFlower("powerplant1"));
		prefabs.Add(BerryBush("powerplant2"));
		prefabs.Add(CurlyStaff("powerplant3"));
		prefabs.Add(BounceMushroom("bouncemushroom"));
		prefabs.Add(Leaf("Leaf_01"));
		foreach (string n in CollectableNames) prefabs.Add(Collectable(n));

		ItemDestroyManager items = Make<ItemDestroyManager>("Items", root);
		Set(items, "m_Prefabs", prefabs.ToArray());
	}

	static GameObject Grass(string name)
	{
		GameObject p = Engine.Prefab(name);
		Trigger(p);
		Anim(Obj("Anim", p.transform), "React", "Idle");
		SetAll(Add<GrassBlocker>(p), "m_emitter", Particles("Emitter", p.transform), "m_collideSFX", Clip(name));
		return p;
	}

	/// <summary>A mushroom: the base script alone, bouncing up by BOOST.</summary>
	static GameObject Mushroom(string name, float boost)
	{
		GameObject p = Engine.Prefab(name);
		Trigger(p);
		InteractiveObjectBase m = Add<InteractiveObjectBase>(p);
		m.m_AnimObject = Anim(Obj("Anim", p.transform), "idle", "collide");
		m.m_CollideSFX = Clip(name);
		m.m_SpeedBoost = new Vector2(20f, boost);
		return p;
	}

	static GameObject BounceMushroom(string name)
	{
		GameObject p = Engine.Prefab(name);
		Trigger(p);
		Anim(Obj("Anim", p.transform), "React", "Idle");
		BounceMushroom m = Add<BounceMushroom>(p);
		m.m_CollideSFX = Clip(name);
		Set(m, "m_emitter", Particles("Emitter", p.transform));
		return p;
	}

	/// <summary>The cone flower swallows the character; its "React" clip spits it out at the "Body" bone's user trigger.</summary>
	static GameObject ConeFlower(string name)
	{
		GameObject p = Engine.Prefab(name);
		Trigger(p);
		BoneAnimation plant = Bones(Obj("Plant", p.transform), "Idle");
		plant.AddClip("React", 1.0f);
		Bone(plant, "Body");
		plant.AddUserTrigger("React", 0.6f, "Body");

		ConeFlower c = Add<ConeFlower>(p);
		c.m_Anchor = Obj("Anchor", p.transform).transform;
		c.m_Anchor.localPosition = new Vector3(0f, 40f, 0f);
		c.m_CollideSFX = Clip(name);
		c.m_SpeedBoost = new Vector2(150f, 250f);
		SetAll(c, "m_spitOutSFX", Clip(name + "_spit"), "m_emitter", Particles("Emitter", p.transform));
		return p;
	}

	static GameObject BerryBush(string name)
	{
		GameObject p = Engine.Prefab(name);
		Trigger(p);
		Anim(Obj("Anim", p.transform), "React", "Idle");
		BerryBush b = Add<BerryBush>(p);
		b.m_CollideSFX = Clip(name);
		b.m_Velocity = new Vector3(350f, 60f, 0f);
		b.m_Timer = 0.5f;
		Set(b, "m_emitter", Particles("Emitter", p.transform));
		return p;
	}

	/// <summary>The curly staff: bones Plant/Root/ParticleRoot and a solid chute it opens.</summary>
	static GameObject CurlyStaff(string name)
	{
		GameObject p = Engine.Prefab(name);
		Trigger(p);
		BoneAnimation plant = Bones(Obj("Plant", p.transform), "React", "Idle", "Idle_Stretched");
		Bone(plant, "Root/ParticleRoot");

		GameObject chute = Obj("Chute", p.transform);
		chute.transform.localPosition = new Vector3(0f, 80f, 0f);
		Add<SubCurlyStaff>(chute);

		CurlyStaff c = Add<CurlyStaff>(p);
		c.m_Chute = Add<BoxCollider>(chute);
		c.m_CollideSFX = Clip(name);
		c.m_SpeedBoost = new Vector2(50f, 150f);
		SetAll(c, "m_emitter", Particles("Emitter", p.transform), "m_particleGameObject", Obj("Sparkles", p.transform));
		return p;
	}

	/// <summary>A one-way platform: solid colliders on the leaf and on its platform (passing to the leaf).</summary>
	static GameObject Leaf(string name)
	{
		GameObject p = Engine.Prefab(name);
		Add<BoxCollider>(p);
		Anim(Obj("Anim", p.transform), "React", "Idle");
		Leaf leaf = Add<Leaf>(p);
		Set(leaf, "m_collideSFX", Clip(name));

		GameObject platform = Obj("Platform", p.transform);
		Add<BoxCollider>(platform);
		Set(Add<SubLeaf>(platform), "m_otherScript", leaf);
		return p;
	}

	static GameObject Collectable(string name)
	{
		GameObject p = Engine.Prefab(name);
		Trigger(p);
		CollectableItem item = Add<CollectableItem>(p);
		item.m_NameId = name;
		item.m_CollectSFX = Clip(name);
		return p;
	}

	// ---- character -----------------------------------------------------------------------

	static void Character(Transform root)
	{
		GameObject hero = Obj("Hoppy", root);
		Add<Rigidbody>(hero);
		Add<SphereCollider>(hero);
		MainCharacterController c = Add<MainCharacterController>(hero);

		// One bone animation per costume (EquippedClothes indexes it), with the ball bone.
		c.m_CharAnim = new BoneAnimation[Costumes];
		for (int i = 0; i < Costumes; i++)
		{
			c.m_CharAnim[i] = Bones(Engine.Prefab("HoppyCostume0" + (i + 1)), CharacterClips);
			Bone(c.m_CharAnim[i], "Ball/Ball Rotate");
		}

		// The fireflies: FireFlies/Root/FireFly_01..03, and clips for each count.
		List<string> fireFlyClips = new List<string>();
		for (int n = 1; n <= 3; n++)
		{
			fireFlyClips.AddRange(new[] { n.ToString(), "Spawn_" + n, "Disappear_" + n });
		}
		c.m_FireFlyAnim = Bones(Obj("FireFlies", hero.transform), fireFlyClips.ToArray());
		for (int n = 1; n <= 3; n++)
		{
			Bone(c.m_FireFlyAnim, "Root/FireFly_0" + n);
		}

		GameObject glow = Obj("FireFlyGlow", hero.transform);
		Renderer glowRenderer = Add<Renderer>(glow);
		glowRenderer.sharedMaterial = Materials("Glow", 1)[0];
		glowRenderer.sharedMaterial.SetColor("_TintColor", new Color(1f, 1f, 0.6f, 0f));
		c.m_FireFlyGlow = glow;

		Set(c, "m_FireFlyGlowRenderer", glowRenderer);
		Set(c, "m_FireFlyObject", new GameObject[3]);
		Set(c, "m_FireFlyFX", Engine.Prefab("FireFlyFX"));
		c.m_TrailParticleController = Trail(hero.transform);

		GameObject[] ballFX = new GameObject[3];
		for (int i = 0; i < ballFX.Length; i++) ballFX[i] = Engine.Prefab("BallFX_0" + (i + 1));
		Set(c, "m_BallFX", ballFX);

		foreach (string f in new[] { "m_RunOnGroundPrefab", "m_RunOnWaterPrefab", "m_JogOnGroundPrefab", "m_JogOnWaterPrefab", "m_HitGroundPrefab" })
			Set(c, f, Add<ParticleSystem>(Engine.Prefab(f.Substring(2))));

		foreach (string f in new[] { "m_sfxBall2Big", "m_sfxBall2Small", "m_sfxHitGroundWater", "m_sfxHitGroundBig", "m_sfxHitGroundSmall", "m_sfxJump", "m_sfxFireFlyExpires", "m_sfxCockCrow", "m_sfxCricketChirp", "m_sfxOwl", "m_sfxRunning", "m_sfxRunningWater", "m_sfxFeverModeActivated" })
			Set(c, f, Clip(f.Substring(2)));
		Set(c, "m_sfxCheers", new[] { Clip("sfxCheer1"), Clip("sfxCheer2") });

		foreach (string f in new[] { "m_AudioSource", "m_runningAudioSource" })
			Set(c, f, Make<AudioSource>(f.Substring(2), hero.transform));
	}

	/// <summary>The trail: grass, mushroom, cone plant and berry bush effects, one particle system each.</summary>
	static TrailParticleController Trail(Transform hero)
	{
		TrailParticleController trail = Make<TrailParticleController>("Trail", hero);
		string[] kinds = { "Grass", "Mushroom", "ConePlant", "BerryBush" };
		CombineParticleSystems[] systems = new CombineParticleSystems[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			systems[i] = Make<CombineParticleSystems>("Trail" + kinds[i], trail.transform);
			Set(systems[i], "m_systems", new[] { Particles("Particles", systems[i].transform) });
		}
		Set(trail, "m_systems", systems);
		return trail;
	}

	// ---- camera, foreground, HUD ---------------------------------------------------------

	static Camera StageCamera(Transform root)
	{
		GameObject go = Obj("StageCamera", root);
		Camera cam = Add<Camera>(go);
		Add<CameraController>(go);

		// The foreground layer scrolls in front of the camera.
		GameObject[] layers = new GameObject[3];
		for (int i = 0; i < layers.Length; i++) layers[i] = Engine.Prefab("ForeGround_0" + (i + 1));
		Set(Make<ForeGroundLayerManager>("ForeGround", go.transform), "m_prefabs", layers);
		return cam;
	}

	static void Hud()
	{
		GameMenuController hud = Make<GameMenuController>("GameMenu");
		hud.m_DayNightLabel = Label("DayNightLabel", hud.transform);
		hud.m_TaskLabels = new UILabel[3];
		for (int i = 0; i < hud.m_TaskLabels.Length; i++) hud.m_TaskLabels[i] = Label("TaskLabel" + (i + 1), hud.transform);
		hud.PauseButton = Button("PauseButton", hud.transform);
	}

	// ---- small parts ---------------------------------------------------------------------

	static void Trigger(GameObject go)
	{
		Add<BoxCollider>(go).isTrigger = true;
	}

	static ParticleSystem Particles(string name, Transform parent)
	{
		return Make<ParticleSystem>(name, parent);
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip(name, ClipLength);
	}

	static Material[] Materials(string name, int count)
	{
		Material[] mats = new Material[count];
		for (int i = 0; i < count; i++) mats[i] = new Material { name = name + i };
		return mats;
	}
}
