/*
 * Builds the whole game scene in the constructor: camera rig, audio, title and icons first, then
 * dice, HUD and battlers. The HUD's screen spots need the camera, and both later steps hand out
 * the GameRes made earlier. Objects come from the Make, Picture, Text and Hud helpers and are
 * wired through the fields the game scripts read, by reflection where those are private. Time
 * moves only through Run, one PlayerLoop.Frame per 1/60 s. Click and Drag set Input.mousePosition
 * and Input.mouseHeld and play a frame after each change, so press, moves and release land on
 * separate frames.
 */
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using Shapes;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The host's part: builds the one scene that the scripts look for, as the engine would load it, and plays
/// it frame by frame with the mouse. The screen is 800x600 and a world unit is 50 pixels.
/// </summary>
public class Scene
{
	/// <summary>
	/// Run turns seconds into a whole number of frames of this length.
	/// </summary>
	public const float FrameTime = 1f / 60f;
	/// <summary>
	/// Cube pieces are put on this layer and twist layers on the next; each OverlapBox masks the
	/// other kind, so layers find pieces and stickers find layers.
	/// </summary>
	const int CubeLayer = 8;
	const int TwistLayer = 9;

	public Camera camera;
	public Dice dice;
	public ActionNode actionNode;
	public SceneButton rollButton;
	public SceneButton goButton;
	public Player player;
	public EnemyNode enemyNode;
	/// <summary>
	/// Index i picks the axis by i / 3 (X, Y, Z) and the slice by i % 3 (offset -1, 0, 1).
	/// </summary>
	public CubeOverlap[] layers = new CubeOverlap[9];

	/// <summary>
	/// A 45° pitch down, shared by the camera and every Picture and Text, so flat art faces the
	/// camera.
	/// </summary>
	Quaternion view = Quaternion.Euler(45, 0, 0);
	Quaternion sideways = Quaternion.Euler(0, 90, 0);
	GameRes gameRes;

	public Scene()
	{
		PlayerLoop.Reset();
		Screen.SetResolution(800, 600, false);
		Application.version = typeof(Scene).Assembly.GetName().Version.ToString(3);

		var agent = Make("CameraAgent", null, new Vector3(0, 1.5f, 0));
		// The camera sits 20 units back along its view from the agent. The 45° pitch turns (0, 0,
		// -20) into about (0, 14.1, -14.1), which puts the camera near (0, 15.6, -14.1), looking
		// down at the table.
		camera = Make("MainCamera", agent.transform, agent.transform.position + view * new Vector3(0, 0, -20)).AddComponent<Camera>();
		camera.transform.rotation = view;
		camera.orthographicSize = 6;
		camera.gameObject.AddComponent<Vibrator>().strength = 0.1f;
		var virtualCamera = Make("VirtualCamera", null, Vector3.zero).AddComponent<CinemachineVirtualCamera>();
		virtualCamera.m_Lens = new LensSettings { OrthographicSize = 5 };
		virtualCamera.gameObject.AddComponent<AdaptOrthoSize>().orthoWidth = 16;
		var cameraManager = Make("CameraManager", null, Vector3.zero).AddComponent<CameraManager>();
		cameraManager.tiltCam = Make("TiltCamera", null, Vector3.zero);
		cameraManager.tiltCam.AddComponent<CinemachineVirtualCamera>();
		cameraManager.tiltCam.SetActive(false);
		// Both fields are filled by name because CameraManager may keep them private.
		Set(cameraManager, "normalCam", virtualCamera);
		Set(cameraManager, "cameraAgent", agent.transform);

		var sounds = new List<Sound>();
		foreach (string name in new[] { "Attackf1", "Defence1", "Rubikspin", "Bossdeath", "Playerdeath" })
			sounds.Add(new Sound { name = name, clip = new AudioClip(name), volume = 1 });
		Make("AudioManager", null, Vector3.zero).AddComponent<AudioManager>().sounds = sounds.ToArray();
		var gameLoop = Make("GameLoop", null, Vector3.zero).AddComponent<GameLoop>();
		gameLoop.bgmAudio = Sound(gameLoop.gameObject, "Music");
		gameLoop.bgmAudio.loop = true;

		var title = Make("Title", null, Vector3.zero).AddComponent<TitleNode>();
		title.visualNode = Text("TitleLabel", Hud(400, 420), "Click to start").transform;
		title.creditNode = Text("Credits", Hud(400, 180), "Credits: cube, die and code").gameObject;
		// The spot is 12 units up and 5 ahead in camera space, beyond the 6-unit half height the
		// camera starts with.
		title.exitSpot = Make("TitleExitSpot", null, camera.transform.TransformPoint(new Vector3(0, 12, 5))).transform;

		gameRes = Make("GameRes", null, Vector3.zero).AddComponent<GameRes>();
		gameRes.AttackSP = Icons("Attack");
		gameRes.DefenceSP = Icons("Defence");
		gameRes.AsleepSP = Icons("Asleep");
		gameRes.FrenzySP = Icons("Frenzy");
		gameRes.DazeSP = Icons("Dazed");

		BuildDice();
		BuildHud();
		BuildBattlers();
	}

	void BuildDice()
	{
		// The 12 by 1 by 12 box is centred 0.5 below zero, so its top is the plane y = 0. The
		// dice, a 3-unit box centred at y 1.5, rests exactly on it.
		Make("Table", null, new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(12, 1, 12);
		var diceObject = Make("Dice", null, new Vector3(0, 1.5f, 0));
		diceObject.AddComponent<Rigidbody>();
		diceObject.AddComponent<BoxCollider>().size = Vector3.one * 3;
		dice = diceObject.AddComponent<Dice>();
		dice.rollForce = 8;
		dice.rollTorque = 15;
		dice.rollSpinTorque = 10;
		// The dice hide spot lies 12 units behind the table centre.
		dice.hidePos = Make("DiceHideSpot", null, new Vector3(0, 1.5f, -12)).transform;
		var knock = Make("CollideSFX", diceObject.transform, Vector3.zero);
		Sound(knock, "Knock");
		dice.collideSFX = knock.AddComponent<AudioNode>();

		var mainCube = Make("MainCube", diceObject.transform, diceObject.transform.position);
		mainCube.AddComponent<CubeFacesChecker>();
		var sides = new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
		for (int x = -1; x <= 1; x++)
			for (int y = -1; y <= 1; y++)
				for (int z = -1; z <= 1; z++)
				{
					// The index runs 0 to 26, for example x 1, y -1, z 0 gives 18 + 0 + 1 = 19.
					int index = (x + 1) * 9 + (y + 1) * 3 + z + 1;
					var piece = Make($"Cube{x + 1}{y + 1}{z + 1}", mainCube.transform, mainCube.transform.position + new Vector3(x, y, z));
					piece.AddComponent<Cube>();
					Box(piece, Vector3.one * 0.9f, CubeLayer);
					// A side gets a sticker only where the piece's offset points that way, so
					// corners get 3, edges 2, face centres 1 and the middle piece none: 54 in all.
					// Even sides (right, up, forward) are Defence and odd ones Attack. Pips are
					// (index² + side) % 6 + 1, for example index 19, side 2 gives 363 % 6 = 3, so
					// 4 pips.
					for (int side = 0; side < 6; side++)
						if (Vector3.Dot(sides[side], new Vector3(x, y, z)) > 0.5f)
							Sticker(piece.transform, sides[side], side % 2 == 0 ? CubeFaceType.Defence : CubeFaceType.Attack, (index * index + side) % 6 + 1);
				}

		// Each layer turns about its local X; the top and front faces it carries are its -up and -forward faces.
		dice.detectorTF = Make("Detector", diceObject.transform, diceObject.transform.position).transform;
		var axes = new[] { Vector3.right, Vector3.up, Vector3.forward };
		// Each rotation lays the box's local X along its axis. X layers keep world right, Y layers
		// get local X pointing down and Z layers get it pointing back.
		var turns = new[] { Quaternion.LookRotation(Vector3.down, Vector3.forward), Quaternion.LookRotation(Vector3.forward, Vector3.right),
			Quaternion.LookRotation(Vector3.down, Vector3.right) };
		for (int i = 0; i < 9; i++)
		{
			// For example, i = 5 is named "LayerY2" and sits one unit above the dice centre, on
			// the top slice.
			var layer = Make("Layer" + "XYZ"[i / 3] + i % 3, dice.detectorTF, axes[i / 3] * (i % 3 - 1) + diceObject.transform.position);
			layer.transform.rotation = turns[i / 3];
			// The box is 0.9 thick along local X, so it stays inside one slice when slice centres
			// are 1 apart. Its 3.4-unit square reaches 1.7 from the axis, 0.2 past the cube's 1.5
			// surface.
			Box(layer, new Vector3(0.9f, 3.4f, 3.4f), TwistLayer);
			layers[i] = layer.AddComponent<CubeOverlap>();
			layers[i].mainCube = mainCube.transform;
			var overlap = layer.AddComponent<OverlapBox>();
			overlap.size = new Vector3(0.9f, 3.4f, 3.4f);
			overlap.layerMask = 1 << CubeLayer;
		}
		var detection = Make("CubesDetection", null, Vector3.zero).AddComponent<CubesDetectionNode>();
		detection.allOverlaps = layers;
		// In order these are X0, Y2, Z1, X2 and Y0.
		detection.sequenceOverlaps = new[] { layers[0], layers[5], layers[7], layers[2], layers[3] };

		var border = Make("DiceBorder", diceObject.transform, diceObject.transform.position);
		border.AddComponent<Rectangle>();
		Make("DiceBorders", null, Vector3.zero).AddComponent<DiceBorders>().borders = new[] { border };
	}

	void Sticker(Transform piece, Vector3 normal, CubeFaceType type, int dot)
	{
		var sticker = Make(piece.name + "Face", piece, piece.position + normal * 0.5f);
		// The sticker looks into its piece. World up serves as its up except on top and bottom
		// stickers, where the normal is vertical and forward is used instead.
		sticker.transform.rotation = Quaternion.LookRotation(-normal, normal.y == 0 ? Vector3.up : Vector3.forward);
		var face = sticker.AddComponent<CubeFace>();
		face.faceType = type;
		face.dot = dot;
		sticker.AddComponent<SpriteRenderer>().sprite = new Sprite($"{type}{dot}");
		var click = sticker.AddComponent<BoxCollider>();
		// Local -z points out of the piece, so the thin click box sits just above the sticker's
		// surface.
		click.size = new Vector3(0.9f, 0.9f, 0.02f);
		click.center = new Vector3(0, 0, -0.02f);
		// Just outside the surface, where the two layers through the piece reach and the one it lies on does not.
		var overlap = sticker.AddComponent<OverlapBox>();
		// On an outer piece the sticker lies 1.5 from the dice centre, so this box spans 1.57 to
		// 1.67. The two perpendicular layers reach 1.7 and hit it. The parallel layer only reaches
		// 1.45 (slice centre 1 plus half of 0.9). The 0.5 width keeps the box within the 0.9-thick
		// slice through its own piece.
		overlap.center = new Vector3(0, 0, -0.12f);
		overlap.size = new Vector3(0.5f, 0.5f, 0.1f);
		overlap.layerMask = 1 << TwistLayer;
	}

	void BuildHud()
	{
		actionNode = Make("ActionNode", null, Vector3.zero).AddComponent<ActionNode>();
		// The buttons sit 60 px up, at 300 and 500 px across, and call ActionNode through their
		// UnityEvents.
		rollButton = Button("RollButton", 300, actionNode.RollAction);
		goButton = Button("GoButton", 500, actionNode.GoAction);
		actionNode.rollButton = rollButton.gameObject;
		actionNode.goButton = goButton.gameObject;
		actionNode.actionsLabel = Text("ActionsLabel", Hud(400, 130), "");
		actionNode.actionsLabelVibrator = actionNode.actionsLabel.gameObject.AddComponent<Vibrator>();

		var result = Make("DiceResult", null, Vector3.zero).AddComponent<DiceResultNode>();
		result.gameRes = gameRes;
		result.mainSprite = Picture("ResultIcon", Hud(370, 540), null);
		result.mainLabel = Text("ResultLabel", Hud(430, 540), "");
		result.borders = new[] { Hud(400, 540).gameObject.AddComponent<Rectangle>() };
		result.borders[0].name = "ResultBorder";

		var battleInfo = Hud(400, 320).gameObject.AddComponent<BattleInfoLabel>();
		battleInfo.mainLabel = Text("MainInfoLabel", battleInfo.transform, "");
		// Hud places this spot from the camera, 40 px below the main label, but parents it to the
		// info spot. Both labels start hidden.
		battleInfo.subLabel = Text("SubInfoLabel", Hud(400, 280, battleInfo.transform), "Thanks for playing");
		battleInfo.mainLabel.gameObject.SetActive(false);
		battleInfo.subLabel.gameObject.SetActive(false);

		Make("Defeated", null, Vector3.zero).AddComponent<DefeatedNode>().mainLabel = Text("DefeatedLabel", Hud(700, 570), "");
		Text("VersionLabel", Hud(60, 20), "").gameObject.AddComponent<VersionDisplay>();
		Make("PlayerInput", null, Vector3.zero).AddComponent<PlayerInput>();
		// The dot line lies 0.01 above the ground, 3 units toward the back.
		Make("Decorations", null, Vector3.zero).AddComponent<SceneDecorations>().dotLineGO =
			Picture("DotLine", Make("DotLineSpot", null, new Vector3(0, 0.01f, 3)).transform, "dotline").gameObject;

		var land = Make("LoopLand", null, Vector3.zero).AddComponent<LoopLand>();
		land.moveNode = Make("Ground", null, Vector3.zero).transform;
		land.land1 = Make("Land1", land.moveNode, new Vector3(0, -0.01f, 0)).transform;
		// Two ground tiles 20 units apart under one Ground transform that LoopLand moves.
		land.land2 = Make("Land2", land.moveNode, new Vector3(20, -0.01f, 0)).transform;
		foreach (var piece in new[] { land.land1, land.land2 })
			piece.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite("ground");
		// A 90° pitch lays both sprites flat on the ground.
		land.land1.rotation = land.land2.rotation = Quaternion.Euler(90, 0, 0);
	}

	void BuildBattlers()
	{
		// The player stands at x -5.5 and enemies at +5.5, both turned by sideways. Enemies enter
		// from x 12.
		var playerObject = Make("Player", null, new Vector3(-5.5f, 0.5f, 0));
		playerObject.transform.rotation = sideways;
		player = playerObject.AddComponent<Player>();
		player.maxHealth = 40;
		player.gameRes = gameRes;
		player.stateRenderer = Picture("PlayerState", Make("PlayerStateSpot", playerObject.transform, playerObject.transform.position + Vector3.up * 2.6f).transform, null);
		Fighter<PlayerAnimation>(playerObject.transform, "Player");

		enemyNode = Make("EnemyNode", null, new Vector3(5.5f, 0.5f, 0)).AddComponent<EnemyNode>();
		enemyNode.transform.rotation = sideways;
		enemyNode.enterSpot = Make("EnemyEnterSpot", null, new Vector3(12, 0.5f, 0)).transform;
		// Prefabs are kept under an inactive holder, so that they take no part in the game.
		var prefabs = Make("EnemyPrefabs", null, enemyNode.transform.position);
		prefabs.transform.rotation = sideways;
		prefabs.SetActive(false);
		// Each prefab sets name, max health, attack range and asleep probability.
		enemyNode.enemyPrefabs = new[]
		{
			Enemy(prefabs.transform, "Slime", 40, new Vector2Int(5, 9), 1.5f),
			Enemy(prefabs.transform, "Bat", 30, new Vector2Int(7, 12), 0.5f),
			Enemy(prefabs.transform, "Golem", 60, new Vector2Int(9, 15), 1f),
		};
	}

	Enemy Enemy(Transform holder, string name, float health, Vector2Int attackRange, float asleepProbability)
	{
		var root = Make(name, holder, holder.position);
		var enemy = root.AddComponent<Enemy>();
		enemy.maxHealth = health;
		enemy.attackRange = attackRange;
		enemy.AsleepProbability = asleepProbability;
		Fighter<EnemyAnimation>(root.transform, name);
		// The state icons form a row 1 unit apart, 2.6 above the root: last, current, next, next
		// but one.
		var states = Make(name + "States", root.transform, root.transform.position + Vector3.up * 2.6f).AddComponent<EnemyStateNode>();
		states.gameRes = gameRes;
		states.lastStateRenderer = Picture(name + "LastState", states.transform, null);
		states.currentStateRenderer = Picture(name + "State", Make("Spot", states.transform, states.transform.position + Vector3.right).transform, null);
		states.nextStateRenderer = Picture(name + "NextState", Make("Spot", states.transform, states.transform.position + Vector3.right * 2).transform, null);
		states.next2StateRenderer = Picture(name + "Next2State", Make("Spot", states.transform, states.transform.position + Vector3.right * 3).transform, null);
		return enemy;
	}

	/// <summary>The parts a player and an enemy share: body and animation, health, hurt number.</summary>
	void Fighter<T>(Transform root, string name) where T : MonoBehaviour
	{
		// Set fills mainSprite and hurtVFX by name, so T must declare instance fields with those
		// names or the call throws. The sprite name is lowercased, so "Slime" uses "slime".
		var animation = Make(name + "Body", root, root.position).AddComponent<T>();
		Set(animation, "mainSprite", Picture(name + "Sprite", Make(name + "SpriteSpot", animation.transform, root.position + Vector3.up).transform, name.ToLower()));
		Set(animation, "hurtVFX", Make(name + "HurtVFX", animation.transform, root.position + Vector3.up).AddComponent<ParticleSystem>());
		var health = Make(name + "Health", root, root.position + Vector3.up * 2.1f).AddComponent<HealthNode>();
		health.healthLabel = Text(name + "HealthLabel", health.transform, "HP");
		health.shieldLabel = Text(name + "ShieldLabel", Make("Spot", health.transform, health.transform.position + Vector3.right * 0.6f).transform, "");
		Text(name + "HurtLabel", Make(name + "Hurt", root, root.position + Vector3.up * 3.2f).transform, "").gameObject.AddComponent<HurtLabel>();
	}

	SceneButton Button(string name, float x, UnityAction action)
	{
		// "RollButton" becomes sprite "roll" and "GoButton" becomes "go".
		var button = Picture(name, Hud(x, 60), name.Replace("Button", "").ToLower()).gameObject.AddComponent<SceneButton>();
		// At 50 pixels a unit, the 3 by 1.2 collider covers 150 by 60 pixels.
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 1.2f, 0.1f);
		button.unityEvent = new UnityEvent();
		button.unityEvent.AddListener(action);
		return button;
	}

	/// <summary>A spot on the screen, in pixels, in front of the camera and moving with it.</summary>
	Transform Hud(float x, float y, Transform parent = null)
	{
		// Pixels become camera-space units 5 ahead of the camera. For example, (400, 540) gives
		// (0, 4.8, 5). The parent defaults to the camera, so the spot follows it and its shakes.
		// The position is taken from the camera even when another parent is given.
		return Make("Spot", parent ?? camera.transform, camera.transform.TransformPoint(new Vector3((x - 400) / 50, (y - 300) / 50, 5))).transform;
	}

	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		var gameObject = new GameObject(name);
		// Parenting comes first, so the position set next is in world space whatever the parent.
		gameObject.transform.SetParent(parent);
		gameObject.transform.position = position;
		return gameObject;
	}

	/// <summary>A sprite on the spot, facing the camera; art is a blank placeholder known by its name.</summary>
	SpriteRenderer Picture(string name, Transform spot, string sprite)
	{
		var renderer = Make(name, spot, spot.position).AddComponent<SpriteRenderer>();
		renderer.transform.rotation = view;
		// A null name leaves the renderer empty for a script to fill later.
		renderer.sprite = sprite == null ? null : new Sprite(sprite);
		return renderer;
	}

	TMP_Text Text(string name, Transform spot, string text)
	{
		var label = Make(name, spot, spot.position).AddComponent<TMP_Text>();
		label.transform.rotation = view;
		label.text = text;
		return label;
	}

	static AudioSource Sound(GameObject gameObject, string clip)
	{
		var source = gameObject.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip);
		return source;
	}

	static Sprite[] Icons(string state)
	{
		// Each state has two icons: the state now, and its "Next" form.
		return new[] { new Sprite(state), new Sprite(state + "Next") };
	}

	static void Box(GameObject gameObject, Vector3 size, int layer)
	{
		var box = gameObject.AddComponent<BoxCollider>();
		box.size = size;
		// Trigger boxes take no part in collisions, so pieces and layers don't push against the
		// dice's rigidbody.
		box.isTrigger = true;
		gameObject.layer = layer;
	}

	/// <summary>Fills a field as the scene file would, private ones included.</summary>
	static void Set(object target, string field, object value)
	{
		// GetField returns null for a name that isn't found, and SetValue then throws. Private
		// fields declared on a base class are not found by this lookup.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	public void Run(float seconds)
	{
		// The frame count is rounded: 1 s plays 60 frames, 5 s plays 300, and under half a frame
		// plays none.
		for (int frame = (int)System.Math.Round(seconds / FrameTime); frame > 0; frame--) PlayerLoop.Frame(FrameTime);
	}

	public void Click(float x, float y)
	{
		Press(x, y);
		Release();
	}

	/// <summary>Press, move over a few frames, release.</summary>
	public void Drag(float x1, float y1, float x2, float y2)
	{
		Press(x1, y1);
		for (int step = 1; step <= 6; step++)
		{
			// The mouse moves in six equal steps, one frame each. For example, x 100 to 400 passes
			// 150, 200 and so on up to 400.
			Input.mousePosition = new Vector3(x1 + (x2 - x1) * step / 6, y1 + (y2 - y1) * step / 6);
			Run(FrameTime);
		}
		Release();
	}

	void Press(float x, float y)
	{
		// The position is set before the button goes down, and a frame runs so scripts see the
		// press before any move or release.
		Input.mousePosition = new Vector3(x, y);
		Input.mouseHeld = true;
		Run(FrameTime);
	}

	void Release()
	{
		Input.mouseHeld = false;
		Run(FrameTime);
	}

	/// <summary>Where a transform shows on the screen, in pixels.</summary>
	public Vector3 OnScreen(Transform transform)
	{
		// The result is in screen pixels from the bottom left, the same frame that Click and Drag
		// take.
		return camera.WorldToScreenPoint(transform.position);
	}
}
