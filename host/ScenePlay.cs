// The arena builders (PlayScene_0..3, Tutorial_1, Tutorial_2): the level, its two drones, crates,
// crate zones, batteries, power-ups, sudden-death zones, pathfinding obstacles and the HUD.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// These count the crates, batteries and power-up boxes in an arena; the scripted duel (stage
	/// 1) builds a single power-up box instead.
	/// </summary>
	const int Crates = 3, Batteries = 6, PowerUps = 6;

	static GameObject Sprite(string name, Transform parent, Vector2 position)
	{
		var go = Kit.Obj(name, parent);
		go.transform.localPosition = position;
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static T Collider<T>(GameObject go, bool trigger, string tag = null) where T : Collider2D
	{
		var c = go.AddComponent<T>();
		c.isTrigger = trigger;
		// A tag belongs to the whole GameObject, not to the collider, so tagging a second collider
		// retags the object.
		if (tag != null) go.tag = tag;
		return c;
	}

	/// <summary>A crate: its body, the hook point (child 0) and the bottom that enters a zone (child 1).</summary>
	static GameObject Crate(string name, Transform parent, Vector2 position)
	{
		var crate = Sprite(name, parent, position);
		crate.AddComponent<Rigidbody2D>().gravityScale = 1;
		Collider<BoxCollider2D>(crate, false);
		// The crate has a solid box and a trigger box. Tagging the trigger sets Collectable on the
		// crate object itself, so both colliders share it.
		Collider<BoxCollider2D>(crate, true, "Collectable");
		// In creation order, hookPoint is child 0 and crateBottom child 1; label, with its
		// MeshRenderer and TextMesh, follows as child 2.
		Collider<CircleCollider2D>(Kit.Obj("hookPoint", crate.transform), true, "CollectableHook");
		Collider<BoxCollider2D>(Kit.Obj("crateBottom", crate.transform), true);
		Kit.Add<MeshRenderer>("label", crate.transform).gameObject.AddComponent<TextMesh>();
		return crate;
	}

	/// <summary>
	/// Returns the object it was given, so a field can be set and the object handed to
	/// Engine.Prefab in one expression.
	/// </summary>
	static GameObject Prefab(GameObject go) { Engine.Prefab(go); return go; }

	/// <summary>A drone: body, rope with its hook, the four sprites under "helicopter", gun, HUD and AI.</summary>
	static ControlScript Drone(int slot, LevelManagerScript level, Transform root, bool withAI = true)
	{
		var go = Kit.Obj("Drone_" + slot, root);
		// Slot 0 starts at (-8, -3) and slot 1 at (8, -3), mirrored about x = 0.
		go.transform.position = new Vector2(slot == 0 ? -8 : 8, -3);
		var body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0.2f;
		go.AddComponent<AudioSource>();
		var drone = go.AddComponent<ControlScript>();
		drone.attachedRigidbody = body;
		drone.attachedAudioSource = go.GetComponent<AudioSource>();

		var sprites = Kit.Obj("helicopter", go.transform).transform;
		drone.droneSpritesParent = sprites;
		// Core, Body and Base are children 0 to 2 of helicopter, each with a solid polygon
		// collider. footboard follows as child 3, a solid box without a sprite.
		foreach (var part in new[] { "Core", "Body", "Base" })
		{
			var p = Sprite(part, sprites, Vector2.zero);
			Collider<PolygonCollider2D>(p, false);
		}
		var footboard = Kit.Obj("footboard", sprites);
		Collider<BoxCollider2D>(footboard, false);

		var rope = Kit.Add<RopeScript>("rope", go.transform);
		drone.ropeScript = rope;
		rope.helicopter = body;
		rope.ropeElements = Enumerable.Range(0, 6).Select(i =>
		{
			// There are six elements in order: chain_0 to chain_4, then the hook at index 5, which
			// the following lines read as ropeElements[5].
			var e = Kit.Obj(i == 5 ? "hook" : "chain_" + i, rope.transform);
			e.AddComponent<Rigidbody2D>();
			e.AddComponent<HingeJoint2D>();
			e.AddComponent<SpriteRenderer>();
			return e.transform;
		}).ToArray();
		// colliders lines up with ropeElements by index, one trigger circle on each element.
		rope.colliders = rope.ropeElements.Select(e => Collider<CircleCollider2D>(e.gameObject, true)).ToArray();
		var hook = rope.ropeElements[5].gameObject.AddComponent<HookScript>();
		// The hook element thus carries two triggers, the circle from the rope loop and this box,
		// plus a crateHolder child.
		Collider<BoxCollider2D>(hook.gameObject, true);
		Kit.Obj("crateHolder", hook.transform);
		hook.controlScript = drone;
		hook.rs = rope;
		// attachedRigidbody is the hook element's own body, not the drone's; the rope holds the
		// drone's body as helicopter.
		hook.attachedRigidbody = hook.GetComponent<Rigidbody2D>();
		drone.hookScript = hook;

		var gun = Kit.Obj("gatlingGun", go.transform);
		drone.gatlingGunParent = gun;
		var turret = Kit.Obj("turret", gun.transform);
		// turret is the gun's child 0, with turretImage and bulletStart under it; the ammo
		// TextMesh is child 1.
		Kit.Obj("turretImage", turret.transform); Kit.Obj("bulletStart", turret.transform);
		Kit.Add<TextMesh>("ammo", gun.transform);

		drone.bomb = Kit.Obj("bomb", go.transform);
		// The prefabs sit under the level root, not under the drone, so with two drones root holds
		// two same-named copies of each.
		drone.bombPrefab = Prefab(Kit.Obj("bombPrefab", root));
		drone.rocketPrefab = Prefab(Kit.Obj("rocketPrefab", root));
		drone.rocketPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
		drone.rocketPrefab.AddComponent<RocketScript>();
		var rocketTap = Kit.Obj("Rocket", drone.rocketPrefab.transform);
		rocketTap.layer = LayerMask.NameToLayer("Rocket");
		Collider<CircleCollider2D>(rocketTap, true);
		drone.propellerPrefab = Prefab(Kit.Obj("propellerPrefab", root));
		drone.propellerPrefab.AddComponent<Animator>();
		Sprite("blade", drone.propellerPrefab.transform, Vector2.zero); Sprite("hub", drone.propellerPrefab.transform, Vector2.zero);
		drone.jetEnginePrefab = Prefab(Kit.Obj("jetEnginePrefab", root));
		drone.jetEnginePrefab.AddComponent<ParticleSystem>();
		drone.jetEngineCollPrefab = Prefab(Kit.Obj("jetEngineCollPrefab", root));
		for (int i = 0; i < 4; i++) Collider<PolygonCollider2D>(Kit.Obj("jet_" + i, drone.jetEngineCollPrefab.transform), false);
		drone.batteryMagnetCollider = Collider<BoxCollider2D>(Kit.Obj("magnet", go.transform), true);
		var stunTarget = Kit.Obj("StuntTarget", go.transform);
		stunTarget.layer = LayerMask.NameToLayer("StuntCollider");
		Collider<CircleCollider2D>(stunTarget, true);
		Kit.Obj("StunHand", go.transform);

		// The HUD is built under the level root beside the drone, and each holds a reference to
		// the other.
		var hud = Kit.Add<PlayerHUDScript>("HUD_" + slot, root);
		hud.controlScript = drone;
		drone.hudScript = hud;
		foreach (var field in new[] { "rlnEndGamePoints", "rlnEndGameDeliveredCrates", "rlnEndGameGainedRank" })
			typeof(PlayerHUDScript).GetField(field).SetValue(hud, Txt(field, hud.transform).gameObject.AddComponent<RollingNumberEffect>());
		// The end-game Text fields point at the same objects as the rolling numbers made in the
		// loop above, read back through GetComponent.
		hud.txtEndGamePoints = hud.rlnEndGamePoints.GetComponent<Text>();
		hud.txtEndGameDeliveredCrates = hud.rlnEndGameDeliveredCrates.GetComponent<Text>();
		// The health bar: its panel, the bar's image, and the glow (child 0) that a Health power-up lights.
		drone.imgHUDHealth = Img("imgHUDHealth", UI("health_" + slot, hud.transform)).transform;
		Img("glow", drone.imgHUDHealth).gameObject.SetActive(false);
		drone.txtName = Txt("txtName_" + slot, hud.transform);
		drone.txtDeliveredCrates = Txt("txtDeliveredCrates_" + slot, hud.transform);
		drone.txtPoints = Txt("txtPoints_" + slot, hud.transform);

		// The flight school's drone returns here with no AI, so aiNav stays empty. The final
		// WireAll leaves aiNav unset in that stage, so it is not filled with a new AI_Navigation.
		if (!withAI) return drone;
		var ai = Kit.Add<AI_Navigation>("AI_" + slot, go.transform);
		ai.controlScript = drone;
		ai.attachedRigidbody = body;
		drone.aiNav = ai;
		ai.borderColliders = Kit.Obj("borders", go.transform);
		foreach (BorderCollision side in Enum.GetValues(typeof(BorderCollision)))
		{
			// There is one border per BorderCollision value, each named after its value and
			// holding that side and a trigger box.
			var border = Kit.Add<AI_BorderCollider>(side.ToString(), ai.borderColliders.transform);
			border.side = side;
			border.aiNavigation = ai;
			Collider<BoxCollider2D>(border.gameObject, true);
		}
		return drone;
	}

	/// <summary>stage: -1 a duel's arena, 0 the flight school (Tutorial_0), 1 the scripted duel (Tutorial_1).</summary>
	static Action Arena(int map, int stage = -1) => () =>
	{
		// The builder is returned as an Action, so the scene is built only when it runs, each time
		// afresh with the captured stage.
		Kit.Clear();
		Singletons();
		var root = Kit.Obj("Level").transform;
		var cam = MainCamera();
		// An orthographic size of 5 shows 10 world units from the bottom to the top of the screen.
		cam.orthographicSize = 5;
		var camera = cam.gameObject.AddComponent<CameraScript>();
		camera.cam = cam;

		// The power-ups' manager wakes before the level, which reads it in its Awake; the flight
		// school has none.
		var powerUps = Kit.Add<PowerUpsManager>("PowerUpsManager", stage == 0 ? Kit.Obj("unused", null, false).transform : root);
		Kit.Add<UIHelpScript>("UIHelp", root);
		var tutorial = stage >= 0 ? Kit.Add<TutorialScript>("Tutorial", root) : null;
		var level = Kit.Add<LevelManagerScript>("LevelManager", root);
		level.cameraScript = camera;
		level.heliClampZone = Kit.Obj("clampZone", root);
		level.heliClampZone.transform.localScale = new Vector3(30, 16, 1);
		level.loadingScreen = Kit.Obj("loadingScreen", root);
		var loadingImages = Kit.Obj("images", level.loadingScreen.transform).transform;
		Kit.Obj("ipad", loadingImages); Kit.Obj("phone", loadingImages);
		level.fadeOutScript = Kit.Add<FadeOutScript>("fade", root, false);
		level.fadeOutScript.time = 1;
		level.fadeOutScript.gameObject.AddComponent<Image>();
		level.fadeOutScript.gameObject.AddComponent<CanvasGroup>();
		level.damagePoolParent = Kit.Obj("damagePool", root).transform;
		for (int i = 0; i < 4; i++) Kit.Add<Animator>("damage_" + i, level.damagePoolParent);

		// Stage 0 builds one drone without AI; a duel and the scripted duel build two, both with
		// AI.
		level.drones = stage == 0 ? new[] { Drone(0, level, root, false) } : new[] { Drone(0, level, root), Drone(1, level, root) };
		level.spawnParticles = Enumerable.Range(0, 2).Select(i => Kit.Add<ParticleSystem>("spawn_" + i, root)).ToArray();

		level.levelCratesParent = Kit.Obj("crates", root).transform;
		// Crates are placed at x = -4, 0 and 4, all at y = 2; e.g. i = 2 gives -4 + 4·2 = 4.
		for (int i = 0; i < Crates; i++) Crate("crate_" + i, level.levelCratesParent, new Vector2(-4 + 4 * i, 2));
		// The prefab crate is built like a level crate, at the origin, under root rather than
		// under crates.
		level.cratePrefab = Prefab(Crate("cratePrefab", root, Vector2.zero));
		level.respawnCratePrefab = Prefab(Kit.Obj("respawnCrate", root));
		level.respawnCratePrefab.AddComponent<MeshRenderer>();
		level.levelCrateZones = Enumerable.Range(0, 2).Select(i =>
		{
			var zone = Kit.Add<CrateZoneScript>("crateZone_" + i, root);
			// Zone 0 sits at (-12, -6) on slot 0's side, and zone 1 at (12, -6).
			zone.transform.position = new Vector2(i == 0 ? -12 : 12, -6);
			zone.gameObject.AddComponent<SpriteRenderer>();
			Collider<BoxCollider2D>(zone.gameObject, true);
			return zone;
		}).ToArray();

		level.levelCollectables = Enumerable.Range(0, Batteries).Select(i =>
		{
			// Six batteries lie along y = 5 from x = -5 to 5 in steps of 2; i = 5 gives -5 + 10 =
			// 5.
			var battery = Sprite("battery_" + i, root, new Vector2(-5 + 2 * i, 5));
			battery.AddComponent<PointScript>();
			Collider<CircleCollider2D>(battery, true, "CollectablePoint");
			return battery;
		}).ToArray();
		level.collectableSpawnPfb = Prefab(Kit.Obj("collectableSpawn", root));

		GameObject PowerUpBox(string name, Transform parent, Vector2 position)
		{
			var box = Sprite(name, parent, position);
			box.AddComponent<PowerUpScript>();
			Collider<CircleCollider2D>(box, true, "RandomPowerUP");
			return box;
		}
		level.levelPowerUpsParent = Kit.Obj("powerUps", root).transform;
		// The scripted duel hands out its lessons through one box, respawned by the tutorial.
		for (int i = 0; i < (stage == 1 ? 1 : PowerUps); i++) PowerUpBox("PowerUp_" + i, level.levelPowerUpsParent, new Vector2(-6 + 2.4f * i, -1));
		level.powerUpPrefab = Prefab(PowerUpBox("powerUpPrefab", root, Vector2.zero));
		level.respawnPowerUpPrefab = Prefab(Kit.Obj("respawnPowerUp", root));
		level.respawnPowerUpPrefab.AddComponent<MeshRenderer>();

		level.polyNav = Kit.Obj("PolyNav", root);
		level.polyNav.AddComponent<PolyNav2D>();
		var obstacle = Collider<PolygonCollider2D>(Kit.Obj("obstacle", level.polyNav.transform), false);
		// The obstacle is a solid rectangle 2 wide and 4 high, from (-1, -3) to (1, 1), under the
		// PolyNav2D object.
		obstacle.points = new[] { new Vector2(-1, -3), new Vector2(1, -3), new Vector2(1, 1), new Vector2(-1, 1) };

		level.suddenDeathEvents = Enumerable.Range(0, 2).Select(i =>
		{
			var zone = Kit.Add<SuddenDeathEventScript>("suddenDeath_" + i, root);
			// Sudden-death zones sit at (-14, -8) and (14, -8), beyond the crate zones at x = ±12.
			zone.transform.position = new Vector2(i == 0 ? -14 : 14, -8);
			Collider<BoxCollider2D>(zone.gameObject, true);
			return zone;
		}).ToArray();
		level.victoryToolboxWindow = ToolboxWindow("victoryToolboxWindow", root);
		level.rotatingPlatform = Kit.Obj("rotatingPlatform", root).AddComponent<Rigidbody2D>();
		level.rotatingPlatform.gravityScale = 0;
		for (int i = 0; i < 2; i++) level.rotatingPlatform.gameObject.AddComponent<SpringJoint2D>();
		level.GameOveMenu = Kit.Obj("GameOveMenu", root, false);
		level.txtResolution = Txt("txtResolution", level.GameOveMenu.transform);
		level.txtGameOverMenuButton = Txt("txtGameOverMenuButton", level.GameOveMenu.transform);
		level.imgStatusIcon = Img("imgStatusIcon", level.GameOveMenu.transform);
		// Hidden looks up public GameObject fields by name and sets each to a new inactive child
		// of root.
		Kit.Hidden(level, root, "pauseMenu", "confetti", "transperantBackround", "freeToolboxOfferWindow", "noVideoAvailable");


		powerUps.cameraScript = camera;
		// The locks and the reversed-controls mark show only while they follow a target.
		foreach (var mark in new[] { "rocketLock", "machineGunLock", "reverseControlIcon" })
			typeof(PowerUpsManager).GetField(mark).SetValue(powerUps, Kit.Obj(mark, root, false).transform);
		// Builds one side's two power-up slots as images under the manager. Each has fill, icon
		// and lock as children 0 to 2, plus a ButtonStateManager and an Animator; the images come
		// back through the out parameter.
		ButtonStateManager[] Buttons(string side, out Image[] images)
		{
			images = new Image[2];
			var buttons = new ButtonStateManager[2];
			for (int i = 0; i < 2; i++)
			{
				var img = Img(side + "PowerUp_" + i, powerUps.transform);
				Img("fill", img.transform); Kit.Obj("icon", img.transform); Kit.Obj("lock", img.transform);
				buttons[i] = img.gameObject.AddComponent<ButtonStateManager>();
				img.gameObject.AddComponent<Animator>();
				images[i] = img;
			}
			return buttons;
		}
		// The out argument writes the images straight into the manager's field, e.g. leftPowerUp_0
		// and leftPowerUp_1 into leftPowerUpImages.
		powerUps.leftButtonStateManagers = Buttons("left", out powerUps.leftPowerUpImages);
		powerUps.rightButtonStateManagers = Buttons("right", out powerUps.rightPowerUpImages);
		powerUps.allPowerUpSprites = Enumerable.Range(0, 16).Select(i => new Sprite { name = ((PowerUpType)i).ToString() }).ToArray();
		powerUps.bulletsParent = Kit.Obj("bullets", root).transform;
		for (int i = 0; i < 10; i++)
		{
			// This is a pool of ten hidden bullets, each a solid circle tagged Bullet with no
			// gravity.
			var bullet = Kit.Obj("bullet_" + i, powerUps.bulletsParent, false);
			bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
			Collider<CircleCollider2D>(bullet, false, "Bullet");
		}
		// Two hidden force fields, both named ForceField, each a trigger circle tagged ForceField
		// with a visual child 0.
		powerUps.forceFields = Enumerable.Range(0, 2).Select(i => { var f = Kit.Obj("ForceField", root, false); Kit.Obj("visual", f.transform); Collider<CircleCollider2D>(f, true, "ForceField"); return f; }).ToArray();
		// A TNT: its sprite, the countdown (child 0) and the explosion (child 1).
		powerUps.tntPrefab = Prefab(Sprite("tntPrefab", root, Vector2.zero));
		// These are created in this order so that countdown is child 0 and explosion child 1;
		// explosion starts hidden.
		Kit.Add<TextMesh>("countdown", powerUps.tntPrefab.transform);
		Kit.Obj("explosion", powerUps.tntPrefab.transform, false);
		// Every public ParticleSystem[] field of the manager gets two hidden systems named after
		// the field with _0 and _1, so new such fields are filled without a change here.
		foreach (var f in typeof(PowerUpsManager).GetFields().Where(f => f.FieldType == typeof(ParticleSystem[])))
			f.SetValue(powerUps, Enumerable.Range(0, 2).Select(i => Kit.Add<ParticleSystem>(f.Name + "_" + i, root, false)).ToArray());

		// Tutorial runs after the drones, crates, zones and batteries exist, since it reads
		// drones[0] and moves the batteries. The WireAll after it then fills what is left.
		if (stage >= 0) Tutorial(tutorial, stage, level, root);
		// Which drone is the player's is decided by the duel's rules.
		Kit.WireAll(root, "myDrone", "opponentDrone", stage == 0 ? "aiNav" : "");
	};

	/// <summary>The tutorial's script: its landing circle and side zone (its two triggers), hints and end screen.</summary>
	static void Tutorial(TutorialScript tutorial, int stage, LevelManagerScript level, Transform root)
	{
		tutorial.tutorialStage = stage;
		// The player is drones[0], the only drone in stage 0.
		tutorial.playerScript = level.drones[0];
		tutorial.hookScript = level.drones[0].hookScript;
		// The tutorial object gets two triggers: the circle is on, and the box starts disabled.
		Collider<CircleCollider2D>(tutorial.gameObject, true);
		Collider<BoxCollider2D>(tutorial.gameObject, true).enabled = false;
		tutorial.digits = Enumerable.Range(0, 4).Select(i => new Sprite { name = "digit_" + i }).ToArray();
		tutorial.sprX = new Sprite { name = "x" };
		tutorial.xSign = Kit.Add<SpriteRenderer>("xSign", tutorial.transform);
		tutorial.batteries = Kit.Obj("batteries", root, false);
		// All six batteries move under the hidden batteries object, so they stay inactive until it
		// is shown, while level.levelCollectables still lists them.
		foreach (var battery in level.levelCollectables) battery.transform.SetParent(tutorial.batteries.transform);
		// crate is the whole crates parent, not one crate.
		tutorial.crate = level.levelCratesParent.gameObject;
		tutorial.crateZone = level.levelCrateZones[0].gameObject;
		// This call sets endScreen, and the two rolling texts below are created under it, so it
		// must come first.
		Kit.Hidden(tutorial, tutorial.transform, "tapAndHold", "arrowUp", "circleLandmark", "sprAccelerometer", "sideArrow", "zoomIcon", "bigArrow", "bubble_0", "bubble_1", "bubble_2", "rocketHint", "endScreen", "loadingScreen");
		tutorial.txtBatteries = Txt("txtBatteries", tutorial.endScreen.transform).gameObject.AddComponent<RollingNumberEffect>();
		tutorial.txtCrates = Txt("txtCrates", tutorial.endScreen.transform).gameObject.AddComponent<RollingNumberEffect>();
		var collectables = Kit.Add<TutorialCollectables>("TutorialCollectables", root);
		collectables.batteries = Enumerable.Range(0, 5).Select(i => Kit.Obj("flyingBattery_" + i, collectables.transform, false).transform).ToArray();
		collectables.crates = Enumerable.Range(0, 3).Select(i => Kit.Obj("flyingCrate_" + i, collectables.transform, false).transform).ToArray();
		// Only the flight school turns areGameRulesApplied on for its drone here.
		if (stage == 0) level.drones[0].areGameRulesApplied = true;
	}

	static ToolboxRewardWindow ToolboxWindow(string name, Transform root)
	{
		// The window starts hidden; its four rolling numbers sit under an items child, named after
		// the fields they fill.
		var window = Kit.Add<ToolboxRewardWindow>(name, root, false);
		var items = UI("items", window.transform);
		foreach (var item in new[] { "rlnItemOne", "rlnItemTwo", "rlnItemThree", "rlnItemFour" })
			typeof(ToolboxRewardWindow).GetField(item).SetValue(window, Txt(item, items).gameObject.AddComponent<RollingNumberEffect>());
		return window;
	}
}
