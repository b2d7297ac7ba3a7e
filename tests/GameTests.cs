/*
 * Exercises the game through a Scene object: each test builds the scene with Load or Start, drives
 * it with clicks, drags and timed Run calls, and then checks the live game objects and the
 * captured console text. The helpers work in a chain: Faces picks the stickers on one side of the
 * cube, Centre picks that side's middle sticker, and Drag turns a sticker's screen position into a
 * mouse drag. Shown and Icon rebuild the label and sprite name the game should display for a set
 * of stickers. Arrange writes battle values straight onto the player and enemy, so the rules can
 * be tested without reading the cube.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using Xunit;

// The engine's state is static, as in a running player: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scene that the host builds, with frames and the mouse, and reads what a player would see.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Set only by Load. Every helper that touches the scene needs Load or Start to have run first.
	/// </summary>
	Scene scene;
	/// <summary>
	/// Receives everything written to the console. The tests search it for the "sound …" lines the
	/// audio code logs.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	Scene Load()
	{
		Console.SetOut(output);
		// A fixed seed makes the cube scramble and the enemy draws repeat from run to run, so
		// exact expectations and the draw-count range stay stable.
		UnityEngine.Random.InitState(7);
		scene = new Scene();
		scene.Run(1);
		return scene;
	}

	/// <summary>Loads, clicks through the title and waits for the first turn.</summary>
	Scene Start()
	{
		// The click dismisses the title. The following two seconds of running let the level set up
		// and the first turn begin.
		Load().Click(400, 300);
		scene.Run(2);
		return scene;
	}

	static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	/// <summary>
	/// A sticker faces outward along -forward. A dot product above 0.92 keeps only the stickers
	/// within about 23 degrees of the given side.
	/// </summary>
	static CubeFace[] Faces(Vector3 normal) => Find<CubeFacesChecker>().GetComponentsInChildren<CubeFace>()
		.Where(f => Vector3.Dot(-f.transform.forward, normal) > 0.92f).ToArray();

	/// <summary>
	/// The middle sticker of a side is the one nearest the cube's centre, so it can be told apart
	/// from the edge and corner stickers.
	/// </summary>
	static CubeFace Centre(Vector3 normal) => Faces(normal).OrderBy(f => (f.transform.position - Find<Dice>().transform.position).magnitude).First();

	void Drag(CubeFace face, float dx, float dy)
	{
		// The drag starts at the sticker's screen point and ends at that point shifted by dx and
		// dy.
		var at = scene.OnScreen(face.transform);
		scene.Drag(at.x, at.y, at.x + dx, at.y + dy);
	}

	/// <summary>
	/// This is the label the game should show. For example, dots 1 through 9 sum to 45 and give
	/// "X45".
	/// </summary>
	static string Shown(CubeFace[] top) => "X" + top.Sum(f => f.dot);

	/// <summary>
	/// Five or more Defence stickers give the Defence icon. Four give Attack.
	/// </summary>
	static string Icon(CubeFace[] top) => top.Count(f => f.faceType == CubeFaceType.Defence) >= 5 ? "Defence" : "Attack";

	/// <summary>
	/// Writing the states and dots directly lets a test choose the exact numbers a battle will use.
	/// </summary>
	static void Arrange(BattleState playerState, int playerDot, BattleState enemyState, int enemyDot)
	{
		var (player, enemy) = (Find<Player>(), Find<Enemy>());
		(player.battleState, player.battleDot, enemy.battleState, enemy.battleDot) = (playerState, playerDot, enemyState, enemyDot);
	}

	[Fact]
	public void TitleClickStartsTheLevel()
	{
		Load();
		// No enemy exists until the title is clicked.
		Assert.Null(Find<Enemy>());
		scene.Click(400, 300);
		scene.Run(2);
		Assert.False(Find<TitleNode>().creditNode.activeSelf);
		Assert.Contains("sound Music", output.ToString());
		Assert.Equal("Slime(Clone)", Find<Enemy>().name);
		Assert.True(Find<DefeatedNode>().mainLabel.enabled);
	}

	[Fact]
	public void TurnShowsAScrambledCubeAndReadsItsTop()
	{
		Start();
		// At least one piece tilted more than 60 degrees from upright shows that the cube was
		// scrambled.
		Assert.Contains(Find<CubeFacesChecker>().GetComponentsInChildren<Cube>(), c => Vector3.Dot(c.transform.up, Vector3.up) < 0.5f);
		var result = Find<DiceResultNode>();
		Assert.Equal(Shown(Faces(Vector3.up)), result.mainLabel.text);
		Assert.Equal(Icon(Faces(Vector3.up)), result.mainSprite.sprite.name);
		// Each turn begins with three actions.
		Assert.Equal(3, ActionNode.CurrentActions);
		Assert.True(scene.rollButton.gameObject.activeSelf && scene.goButton.gameObject.activeSelf);
		var (enemy, states) = (Find<Enemy>(), Find<EnemyStateNode>());
		Assert.Equal(enemy.battleState.ToString(), states.currentStateRenderer.sprite.name);
		// The sprite for the coming mood is named after the state plus "Next".
		Assert.Equal(enemy.nextState + "Next", states.nextStateRenderer.sprite.name);
		Assert.NotNull(scene.player.GetComponentInChildren<HealthNode>());
		Assert.True(Find<DefeatedNode>().mainLabel.enabled);
	}

	[Fact]
	public void DragTurnsALayerAQuarterTheWayItWasDragged()
	{
		Start();
		// Each drag goes through another of the three layer orientations; the sticker leaves its side the way it was dragged.
		foreach (var (side, dx, dy, way) in new[] { (Vector3.up, 100, 0, Vector3.right), (Vector3.back, 0, -100, Vector3.down), (Vector3.back, 100, 0, Vector3.right) })
		{
			var face = Centre(side);
			Drag(face, dx, dy);
			scene.Run(0.5f);
			// After half a second the twist is finished, and the sticker now faces the way it was
			// dragged.
			Assert.True(Vector3.Dot(-face.transform.forward, way) > 0.99f);
		}
		// Three twists use up all three actions.
		Assert.Equal(0, ActionNode.CurrentActions);
		Assert.Equal(Shown(Faces(Vector3.up)), Find<DiceResultNode>().mainLabel.text);
	}

	[Fact]
	public void ShortDiagonalAndOverlappingDragsTwistNothing()
	{
		Start();
		// A 40-unit drag is too short, and the next drag is diagonal. Neither one turns a layer or
		// costs an action.
		Drag(Centre(Vector3.up), 40, 0);
		Drag(Centre(Vector3.up), 100, 100);
		Assert.Equal(3, ActionNode.CurrentActions);
		var front = Centre(Vector3.back);
		// The second drag starts while the first layer is still turning. Only one action is spent,
		// and the front sticker stays on the front.
		Drag(Centre(Vector3.up), 100, 0);
		Drag(front, 0, -100);
		scene.Run(1);
		Assert.Equal(2, ActionNode.CurrentActions);
		Assert.True(Vector3.Dot(-front.transform.forward, Vector3.back) > 0.99f);
	}

	[Fact]
	public void WithNoActionsLeftTheRollButtonGoesAndADragShakesTheLabel()
	{
		Start();
		for (int i = 0; i < 3; i++)
		{
			Drag(Centre(Vector3.up), 100, 0);
			scene.Run(0.5f);
		}
		// Once the actions run out, the roll button is hidden.
		Assert.False(scene.rollButton.gameObject.activeSelf);
		var label = scene.actionNode.actionsLabel.transform;
		var (rest, face) = (label.localPosition, Centre(Vector3.up));
		Drag(face, 100, 0);
		// A drag with no actions left moves the label off its resting x. One second later it is
		// back at rest, and the cube has not turned.
		Assert.NotEqual(rest.x, label.localPosition.x);
		scene.Run(1);
		Assert.Equal(rest.x, label.localPosition.x, 3);
		Assert.True(Vector3.Dot(-face.transform.forward, Vector3.up) > 0.99f);
		Assert.Equal(0, ActionNode.CurrentActions);
	}

	[Fact]
	public void RollThrowsTheCubeWhichSettlesSquareAtItsSpot()
	{
		Start();
		var spot = scene.dice.transform.position;
		scene.Click(300, 60);
		scene.Run(0.04f);
		// The second click comes while the roll is under way. Only one action is spent, so three
		// becomes two.
		scene.Click(300, 60);
		scene.Run(0.2f);
		Assert.True(scene.dice.transform.position.y > spot.y + 1);
		scene.Run(3);
		Assert.Equal(2, ActionNode.CurrentActions);
		Assert.Equal(0, (scene.dice.transform.position - spot).magnitude, 3);
		// Every component of a square-facing axis is 0 or ±1, so its largest absolute component is
		// 1.
		foreach (var axis in new[] { scene.dice.transform.up, scene.dice.transform.forward })
			Assert.Equal(1, Math.Max(Math.Abs(axis.x), Math.Max(Math.Abs(axis.y), Math.Abs(axis.z))), 3);
		Assert.Contains("sound Knock", output.ToString());
		Assert.Equal(Shown(Faces(Vector3.up)), Find<DiceResultNode>().mainLabel.text);
		Assert.Equal(Vector3.one, scene.rollButton.transform.localScale);
	}

	[Fact]
	public void GoPlaysOneBattleAndBeginsTheNextTurn()
	{
		Start();
		var enemy = Find<Enemy>();
		// Attack 5 against Defence 3 leaves 2 damage.
		Arrange(BattleState.Attack, 5, BattleState.Defence, 3);
		scene.Click(500, 60);
		// The repeated Go click still plays only one battle.
		scene.Click(500, 60);
		scene.Run(0.8f);
		// At 0.8 seconds the cube has moved to its hidden position and the tilt camera is on. The
		// damage lands by 1.2 seconds.
		Assert.Equal(scene.dice.hidePos.position.z, scene.dice.transform.position.z, 3);
		Assert.True(CameraManager.instance.tiltCam.activeSelf);
		scene.Run(0.4f);
		Assert.Equal(enemy.maxHealth - 2, enemy.health);
		Assert.Equal("-2", enemy.GetComponentInChildren<HurtLabel>().GetComponent<TMP_Text>().text);
		Assert.Contains("SlimeShieldLabel text \"X38\"", output.ToString());
		scene.Run(1);
		Assert.False(PlayerInput.InBattle);
		Assert.False(CameraManager.instance.tiltCam.activeSelf);
	}

	[Theory]
	[InlineData(BattleState.Attack, 5, BattleState.Defence, 3, 2, 0)]
	[InlineData(BattleState.Attack, 3, BattleState.Defence, 5, 0, 0)]
	[InlineData(BattleState.Attack, 4, BattleState.Asleep, 9, 8, 0)]
	[InlineData(BattleState.Attack, 4, BattleState.Frenzy, 3, 8, 3)]
	[InlineData(BattleState.Attack, 4, BattleState.Dazed, 9, 4, 0)]
	[InlineData(BattleState.Defence, 4, BattleState.Attack, 6, 0, 2)]
	[InlineData(BattleState.Defence, 6, BattleState.Attack, 4, 0, 0)]
	public void DamageFollowsTheBattleRules(BattleState playerState, int playerDot, BattleState enemyState, int enemyDot, float enemyLoss, float playerLoss)
	{
		Start();
		var (player, enemy) = (Find<Player>(), Find<Enemy>());
		Arrange(playerState, playerDot, enemyState, enemyDot);
		scene.Click(500, 60);
		scene.Run(1.2f);
		Assert.Equal(enemy.maxHealth - enemyLoss, enemy.health);
		Assert.Equal(player.maxHealth - playerLoss, player.health);
	}

	[Fact]
	public void DefeatedEnemySinksAndTheNextOneEnters()
	{
		Start();
		var enemy = Find<Enemy>();
		// With one health point left, a single hit defeats the enemy.
		enemy.GetComponentInChildren<HealthNode>().SetHealth(1);
		Arrange(BattleState.Attack, 5, BattleState.Asleep, 1);
		var ground = Find<LoopLand>().moveNode;
		float groundX = ground.position.x;
		scene.Click(500, 60);
		scene.Run(4);
		// Unity's overloaded == treats a destroyed object as null.
		Assert.True(enemy == null);
		Assert.Equal("Defeated: <color=#FF0050>1</color>", Find<DefeatedNode>().mainLabel.text);
		Assert.NotEqual(groundX, ground.position.x);
		Assert.Equal("Bat(Clone)", Find<Enemy>().name);
		Assert.False(PlayerInput.InBattle);
	}

	[Fact]
	public void WhenBothFallThePlayerIsDefeatedAndTheGameIsOver()
	{
		Start();
		scene.player.GetComponentInChildren<HealthNode>().SetHealth(1);
		Find<Enemy>().GetComponentInChildren<HealthNode>().SetHealth(1);
		// Both sides attack at one health. The player's loss wins out: the player is gone, the
		// enemy stays, nothing counts as defeated, and the battle flag stays set.
		Arrange(BattleState.Attack, 5, BattleState.Attack, 5);
		scene.Click(500, 60);
		scene.Run(4);
		var info = Find<BattleInfoLabel>();
		Assert.True(info.mainLabel.gameObject.activeSelf && info.subLabel.gameObject.activeSelf);
		Assert.Equal("Game Over", info.mainLabel.text);
		Assert.Null(Find<Player>());
		Assert.NotNull(Find<Enemy>());
		Assert.Equal(0, DefeatedNode.DefeatedCount);
		Assert.True(PlayerInput.InBattle);
	}

	[Fact]
	public void TopFaceIsDefenceOnlyWithFiveDefenceStickers()
	{
		Start();
		var top = Faces(Vector3.up);
		foreach (var (defences, icon) in new[] { (4, "Attack"), (5, "Defence") })
		{
			for (int i = 0; i < 9; i++)
				(top[i].faceType, top[i].dot) = (i < defences ? CubeFaceType.Defence : CubeFaceType.Attack, i + 1);
			// Pulse makes the checker read the cube again at once, without waiting for a frame.
			Find<CubeFacesChecker>().Pulse();
			Assert.Equal(icon, Find<DiceResultNode>().mainSprite.sprite.name);
			Assert.Equal("X45", Find<DiceResultNode>().mainLabel.text);
			Assert.Equal(icon, scene.player.battleState.ToString());
		}
	}

	[Fact]
	public void EnemyMoodIsDrawnByWeight()
	{
		Start();
		var enemy = Find<Enemy>();
		(enemy.AttackProbability, enemy.DefenceProbability, enemy.AsleepProbability, enemy.FrenzyProbability, enemy.DazedProbability) = (1, 0, 0, 0, 3);
		var draws = Enumerable.Range(0, 400).Select(_ => enemy.RandomState()).ToArray();
		Assert.All(draws, d => Assert.True(d == BattleState.Attack || d == BattleState.Dazed));
		// The expected Dazed count is 3/4 of 400, which is 300. The range allows 40 either way.
		Assert.InRange(draws.Count(d => d == BattleState.Dazed), 260, 340);
	}

	[Fact]
	public void GroundSnapsBackAfterThreeMovesAndEnemiesComeInTurn()
	{
		Start();
		var land = Find<LoopLand>();
		float start = land.land1.position.x;
		for (int i = 0; i < 3; i++)
		{
			land.Move(0.1f);
			scene.Run(0.2f);
			// The first two moves shift the ground by more than one unit. The third puts it back
			// near where it started.
			Assert.Equal(i < 2, Math.Abs(land.land1.position.x - start) > 1);
		}
		// After the opening Slime, new enemies come as Bat, Golem and then Slime again.
		foreach (string name in new[] { "Bat", "Golem", "Slime" })
		{
			scene.enemyNode.SpawnNewEnemy();
			Assert.Equal(name + "(Clone)", scene.enemyNode.GetComponentsInChildren<Enemy>().Last().name);
		}
	}

	[Fact]
	public void SoundsPlayByNameAndASecondManagerRemovesItself()
	{
		Load();
		var manager = AudioManager.instance;
		manager.Play("Bossdeath");
		manager.Pause("Bossdeath");
		var second = new GameObject("SecondAudioManager").AddComponent<AudioManager>();
		scene.Run(0.1f);
		// After one frame the second manager has destroyed itself, and the first one is still the
		// instance.
		Assert.True(second == null);
		Assert.Same(manager, AudioManager.instance);
		// Removing carriage returns lets the plain play line be matched by its newline, which the
		// "paused" line does not match.
		Assert.Contains("sound Bossdeath\n", output.ToString().Replace("\r", ""));
		Assert.Contains("sound Bossdeath paused", output.ToString());
	}

	[Fact]
	public void CameraFitsTheScreenAndItsAgentFollowsAndLooks()
	{
		Load();
		Assert.Equal(6, Find<CinemachineVirtualCamera>().m_Lens.OrthographicSize, 3);
		var agent = scene.camera.transform.parent;
		// HardLookAt moves the agent immediately, so its y is already 2.
		CameraManager.HardLookAt(new Vector3(1, 2, 3));
		Assert.Equal(2, agent.position.y, 3);
		// The move is eased over half a second. After a full second the agent has reached x = 4.
		CameraManager.SmoothLookAt(new Vector3(4, 0, 0), 0.5f);
		scene.Run(1);
		Assert.Equal(4, agent.position.x, 3);
		var target = scene.player.transform;
		CameraManager.Follow(target, Vector3.up);
		scene.Run(0.1f);
		// Follow keeps the agent at the target plus the offset, one unit above it.
		Assert.Equal(target.position.y + 1, agent.position.y, 3);
		CameraManager.Freeze();
		target.position += Vector3.up;
		scene.Run(0.1f);
		// After Freeze the agent stays put. The target rose by one, so its new y equals the
		// agent's old offset y.
		Assert.Equal(target.position.y, agent.position.y, 3);
	}

	[Fact]
	public void VersionLabelShowsTheProgramsVersion()
	{
		Load();
		// The label is "V:" followed by the version number.
		Assert.Equal("V:1.0.0", Find<VersionDisplay>().GetComponent<TMP_Text>().text);
	}
}
