/*
 * Plays the game's modes end to end by stepping the engine one frame at a time and feeding it
 * keys, mouse buttons, scroll and InControl gamepads through EngineHost. Each test starts from the
 * first scene, usually through Level, and then reads state from the game's shared singletons such
 * as StateManager.instance, LevelLogic.instance and GamepadManager.instance. All timing is counted
 * in whole frames of 1/60 s: a wait in seconds becomes a frame count, and a condition is polled
 * once per frame with StepUntil. Players are read from LevelLogic once Level has waited for the
 * scene, and Job02 shows that a player stays idle until a join press.
 */
using System;
using System.Collections.Generic;
using Base;
using Example;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game's jobs, played in the example's scenes with input through the stand-ins.
	/// </summary>
	public class GameTests
	{
		/// <summary>
		/// One frame at 60 fps. Every helper advances the engine by exactly this step, so a run
		/// repeats the same way each time.
		/// </summary>
		const float Frame = 1f / 60f;

		static string Scene
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		/// <summary>
		/// Rounds to whole frames, so 0.45 s gives 27 frames and 2 * Frame gives 2. A wait shorter
		/// than half a frame steps nothing.
		/// </summary>
		static void Step(float seconds)
		{
			for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
				EngineHost.Step(Frame);
		}

		/// <summary>
		/// Checks done before each frame and stops on the first frame where it holds, so a limit of
		/// 2 s steps at most 120 frames. The last call decides the result, which means a timeout
		/// returns false and the caller's Assert.True fails at that point.
		/// </summary>
		static bool StepUntil(Func<bool> done, float seconds)
		{
			for (int i = 0; i < seconds * 60 && !done(); i++)
				EngineHost.Step(Frame);
			return done();
		}

		/// <summary>
		/// Holds the button for one frame and releases it on the next, so the game sees a press and
		/// then a release, two frames in all. The keyboard player below uses button 0 for the
		/// vacuum, 1 for the charged blast and 2 for the bomb.
		/// </summary>
		static void Click(int button)
		{
			EngineHost.SetMouseButton(button, true);
			EngineHost.Step(Frame);
			EngineHost.SetMouseButton(button, false);
			EngineHost.Step(Frame);
		}

		/// <summary>
		/// Uses the same pattern for a key: down for one frame, then up for the next.
		/// </summary>
		static void Press(KeyCode key)
		{
			EngineHost.SetKey(key, true);
			EngineHost.Step(Frame);
			EngineHost.SetKey(key, false);
			EngineHost.Step(Frame);
		}

		/// <summary>
		/// A gamepad that joins (and wakes its player) with Action1.
		/// </summary>
		static InputDevice Gamepad()
		{
			InputDevice pad = new InputDevice("Gamepad");
			InControl.InputManager.AttachDevice(pad);
			// Action1 is held for one frame. Its release is set without a further step, so the
			// game only sees the release on the caller's next frame.
			pad.SetControl(InputControlType.Action1, 1);
			EngineHost.Step(Frame);
			pad.SetControl(InputControlType.Action1, 0);
			return pad;
		}

		/// <summary>
		/// Starts the mode from the first scene and moves on to the level.
		/// </summary>
		static List<LevelPlayer> Level(string mode, int level = 1)
		{
			Scenes.Start();
			StateManager.instance.StartMode(mode);
			// For level 3 this waits for "Mode 1", asks for the next level, waits for "Mode 2",
			// and so on. Each scene gets up to 2 s to become active. The lambda reads n during its
			// own pass, so it checks the current level's name.
			for (int n = 1; n <= level; n++)
			{
				if (n > 1)
					StateManager.instance.LoadNextLevel();
				Assert.True(StepUntil(() => Scene == mode + " " + n, 2));
			}
			// One more frame is stepped after the scene becomes active, before its players are
			// read.
			EngineHost.Step(Frame);
			return LevelLogic.instance.players;
		}

		/// <summary>
		/// A level with player 1 on a gamepad and player 2 on the keyboard, both past their
		/// invulnerability.
		/// </summary>
		static List<LevelPlayer> TwoPlayers(string mode)
		{
			List<LevelPlayer> players = Level(mode);
			// The gamepad joins first, so it is players[0], the idle target in the tests. The
			// Space press then puts the keyboard and mouse into slot 2, players[1], which does the
			// aiming and throwing.
			Gamepad();
			Press(KeyCode.Space);
			// The extra 0.1 s is a margin of 6 frames past the cooldown.
			Step(LevelConfig.player_invulnerableCooldown + 0.1f);
			return players;
		}

		static GameObject Named(string name)
		{
			// Returns the first object with exactly this name, or null when no object matches.
			return Array.Find(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == name);
		}

		static void AimMouseAt(Vector2 target)
		{
			// Turns the world point into screen pixels with the main camera, so the game maps the
			// mouse back to the same spot. The Vector2 gives a z of 0.
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(target));
		}

		[Fact]
		public void Job01_Join()
		{
			// Joining is checked with only the first scene loaded.
			Scenes.Start();
			GamepadManager manager = GamepadManager.instance;
			InputDevice padA = Gamepad();
			Assert.Equal(InputActionsType.gamepad, manager.GetInputActions(1).type);
			Assert.Same(padA, manager.GetInputActions(1).Device);

			Press(KeyCode.Space);
			Assert.Equal(InputActionsType.keyboard, manager.GetInputActions(2).type);

			// A gamepad takes the keyboard's slot.
			InputDevice padB = Gamepad();
			Assert.Same(padB, manager.GetInputActions(2).Device);
			// Only two slots are filled at this point, so slot 3 is empty.
			Assert.Null(manager.GetInputActions(3));

			// Holding D, not Space, is enough for the keyboard, pushed out of slot 2, to join
			// again in slot 3.
			EngineHost.SetKey(KeyCode.D, true);
			EngineHost.Step(Frame);
			Assert.Equal(InputActionsType.keyboard, manager.GetInputActions(3).type);

			// Detaching padA empties slot 1 at once, with no frame stepped. padB keeps slot 2 and
			// does not move up.
			InControl.InputManager.DetachDevice(padA);
			Assert.Null(manager.GetInputActions(1));
			Assert.Same(padB, manager.GetInputActions(2).Device);
		}

		[Fact]
		public void Job02_WakeAndSpawn()
		{
			LevelPlayer player = Level("Deathmatch")[0];
			// After half a second with no input, the player is still out of play and no fill bar
			// exists.
			Step(0.5f);
			Assert.False(player.playing);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<BaseFillBar2D>());

			// The join press takes two frames, and one more frame is stepped before the spawn is
			// checked.
			Press(KeyCode.Space);
			EngineHost.Step(Frame);
			Assert.True(player.playing && !player.dead && player.invulnerable);
			// The player spawns at the first spawn x, with its centre 0.16 above the floor top.
			Assert.Equal(new Vector2(Scenes.SpawnX[0], Scenes.FloorTop + 0.16f), player.GetCenter());
			// An alpha of 0.5 marks the invulnerable time. Child 0 is active, and exactly one fill
			// bar now exists.
			Assert.Equal(0.5f, player.GetColorAlpha());
			Assert.True(player.transform.GetChild(0).gameObject.activeSelf);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<BaseFillBar2D>());

			// 0.1 s past the cooldown, invulnerability has ended and full alpha is back.
			Step(LevelConfig.player_invulnerableCooldown + 0.1f);
			Assert.False(player.invulnerable);
			Assert.Equal(1f, player.GetColorAlpha());
		}

		[Fact]
		public void Job03_RunAndJump()
		{
			LevelPlayer player = Level("Flag")[0];
			Press(KeyCode.Space);
			Rigidbody2D body = player.GetComponent<Rigidbody2D>();
			Animator animator = player.GetComponent<Animator>();

			// After one second of holding D, the velocity matches the run speed to three decimals,
			// AnimState is 1 and the player faces right. One second after the release, AnimState
			// is back to 0.
			EngineHost.SetKey(KeyCode.D, true);
			Step(1);
			Assert.Equal(LevelConfig.player_runSpeed, body.velocity.x, 3);
			Assert.Equal(1, animator.GetInteger("AnimState"));
			Assert.True(player.facingRight);
			EngineHost.SetKey(KeyCode.D, false);
			Step(1);
			Assert.Equal(0, animator.GetInteger("AnimState"));

			// A jump, a double jump, then an air jump paid with energy and firing a blast down.
			float ground = player.GetCenterY();
			// Right after the first jump press, AnimState is 4.
			Press(KeyCode.Space);
			Assert.Equal(4, animator.GetInteger("AnimState"));
			Step(0.3f);
			Press(KeyCode.Space);
			// The range lets the vertical speed drop by up to 0.5 from the jump speed by the time
			// of the check.
			Assert.InRange(body.velocity.y, LevelConfig.player_doubleJumpSpeed - 0.5f, LevelConfig.player_doubleJumpSpeed);
			Step(0.3f);
			Press(KeyCode.Space);
			Assert.InRange(body.velocity.y, LevelConfig.player_moreJumpSpeed - 0.5f, LevelConfig.player_moreJumpSpeed);
			Assert.True(player.energy < player.maxEnergy);
			Blast blast = UnityEngine.Object.FindObjectOfType<Blast>();
			Assert.Equal(Vector2.down, blast.direction);
			// The player gets up to 3 s to land and must come back to the same centre height, to
			// two decimals. By then the level's audio has last played the "fall" clip.
			Assert.True(StepUntil(() => player.standing, 3));
			Assert.Equal(ground, player.GetCenterY(), 2);
			Assert.Equal("fall", LevelLogic.instance.GetComponent<AudioSource>().clip.name);

			// The wall on the floor stops the run.
			EngineHost.SetKey(KeyCode.D, true);
			// Four seconds of running right end with the player's right edge on Scenes.WallLeft
			// and no x velocity.
			Step(4);
			Assert.Equal(Scenes.WallLeft, player.GetRight(), 2);
			Assert.Equal(0, body.velocity.x);
		}

		[Fact]
		public void Job04_ChargedBlast()
		{
			List<LevelPlayer> players = TwoPlayers("Hill");
			LevelPlayer target = players[0];
			LevelPlayer shooter = players[1];

			// The keyboard player aims at the gamepad player. Holding the right button for 2 s
			// leaves the shooter with 40 energy and shows its LineRenderer.
			AimMouseAt(target.GetCenter());
			EngineHost.SetMouseButton(1, true);
			Step(2);
			Assert.Equal(40, shooter.energy, 0);
			Assert.True(shooter.GetComponent<LineRenderer>().enabled);
			// Two frames after the release, one Blast exists holding 60 energy and pointing at x
			// -1, so the target lies straight to the left of the shooter.
			EngineHost.SetMouseButton(1, false);
			Step(2 * Frame);
			Blast blast = UnityEngine.Object.FindObjectOfType<Blast>();
			Assert.Equal(60, blast.energy, 0);
			Assert.Equal(-1, blast.direction.x, 3);

			// Within a second, the hit records the shooter as blastSender and pushes the target
			// left faster than 5.
			Assert.True(StepUntil(() => target.blastSender != null, 1));
			Assert.Same(shooter, target.blastSender);
			Assert.True(target.GetComponent<Rigidbody2D>().velocity.x < -5);

			// Segments aimed into the floor end there while the others fly on.
			Assert.Equal((int)LevelConfig.blast_segmentNum, blast.segments.Count);
			// Destroyed segments compare equal to null, so FindAll counts only those still alive.
			// The range needs at least one segment alive and at least three gone.
			int alive = blast.segments.FindAll(s => s != null).Count;
			Assert.InRange(alive, 1, blast.segments.Count - 3);

			// Energy refills once the charge is over.
			float energy = shooter.energy;
			Step(0.5f);
			Assert.True(shooter.energy > energy);
		}

		[Fact]
		public void Job05_Bomb()
		{
			List<LevelPlayer> players = TwoPlayers("Hill");
			LevelPlayer target = players[0];
			LevelPlayer thrower = players[1];

			AimMouseAt(target.GetCenter());
			// Button 2 throws one Bomb, which exists two frames after the click. It must kill the
			// target within a second, credit the thrower as blastSender, and be gone one frame
			// later.
			Click(2);
			Step(2 * Frame);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Bomb>());
			Assert.True(StepUntil(() => target.dead, 1));
			Assert.Same(thrower, target.blastSender);
			EngineHost.Step(Frame);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bomb>());

			// The cooldown greys the marker and blocks another throw.
			Assert.Contains(Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), s => s.sprite.name + s.color.r), c => c == "bombMarker0.3");
			// A throw 0.1 s into the cooldown makes no bomb.
			Click(2);
			Step(0.1f);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bomb>());

			// A bomb thrown down and aside rests on the floor, and, touching nobody, ends after its
			// full life.
			Step(LevelConfig.player_bombCooldown);
			// After the cooldown, the thrower aims one unit right of and one below itself. 0.2 s
			// before bomb_fullLife the bomb lies with its bottom on FloorTop, and 0.1 s after that
			// life it is gone.
			AimMouseAt(thrower.GetCenter() + new Vector2(1, -1));
			Click(2);
			Step(LevelConfig.bomb_fullLife - 0.2f);
			Assert.Equal(Scenes.FloorTop, Assert.Single(UnityEngine.Object.FindObjectsOfType<Bomb>()).GetBottom(), 2);
			Step(0.3f);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bomb>());
		}

		[Fact]
		public void Job06_Vacuum()
		{
			List<LevelPlayer> players = TwoPlayers("Hill");
			LevelPlayer target = players[0];
			LevelPlayer holder = players[1];
			float start = target.GetCenterX();

			AimMouseAt(target.GetCenter());
			// Holding the left button for one second makes a Vacuum and costs the holder more than
			// 15 energy. It pulls the target over 0.5 to the right, toward the holder, and marks
			// the holder as blastSender.
			EngineHost.SetMouseButton(0, true);
			Step(1);
			Vacuum vacuum = UnityEngine.Object.FindObjectOfType<Vacuum>();
			Assert.NotNull(vacuum);
			Assert.True(holder.energy < holder.maxEnergy - 15);
			Assert.True(target.GetCenterX() > start + 0.5f);
			Assert.Same(holder, target.blastSender);

			// Two frames after the release, no Vacuum remains.
			EngineHost.SetMouseButton(0, false);
			Step(2 * Frame);
			Assert.Null(UnityEngine.Object.FindObjectOfType<Vacuum>());
		}

		[Fact]
		public void Job07_DeathAndRespawn()
		{
			LevelPlayer player = Level("Flag")[0];
			Press(KeyCode.Space);
			int lives = player.lives;

			// Holding A moves the player left until it dies, which must happen within 4 s.
			EngineHost.SetKey(KeyCode.A, true);
			Assert.True(StepUntil(() => player.dead, 4));
			EngineHost.SetKey(KeyCode.A, false);
			// Death costs one life and hides both the sprite and child 0. It also leaves a "Death
			// 1(Clone)" object at least 0.2 inside the camera's left and bottom bounds, and no
			// further than x 12.8 and y 7.2.
			Assert.Equal(lives - 1, player.lives);
			Assert.False(player.GetComponent<SpriteRenderer>().enabled);
			Assert.False(player.transform.GetChild(0).gameObject.activeSelf);
			GameObject death = Named("Death 1(Clone)");
			Assert.InRange(death.transform.position.x, LevelLogic.instance.camLogic.leftBound + 0.2f, 12.8f);
			Assert.InRange(death.transform.position.y, LevelLogic.instance.camLogic.bottomBound + 0.2f, 7.2f);

			// The player is still dead 0.2 s before player_deadCooldown ends. Within the next 0.4
			// s it revives at the first spawn x with full energy.
			Step(LevelConfig.player_deadCooldown - 0.2f);
			Assert.True(player.dead);
			Assert.True(StepUntil(() => !player.dead, 0.4f));
			Assert.Equal(Scenes.SpawnX[0], player.GetCenterX(), 2);
			Assert.Equal(player.maxEnergy, player.energy);
			// Nothing carries over from before death: the player does not slide.
			Step(0.5f);
			Assert.Equal(Scenes.SpawnX[0], player.GetCenterX(), 1);
		}

		[Fact]
		public void Job08_Deathmatch()
		{
			List<LevelPlayer> players = TwoPlayers("Deathmatch");
			// Deathmatch gives one life here, so a single bomb ends the player.
			Assert.Equal(1, players[0].lives);

			AimMouseAt(players[0].GetCenter());
			Click(2);
			Assert.True(StepUntil(() => players[0].dead, 1));
			// The kill scores for player 2, which is index 1 of the four score slots. The black
			// panel shows, and the Score scene follows within 2 s with both joined players marked
			// active.
			Assert.Equal(new[] { 0, 1, 0, 0 }, StateManager.instance.scores);
			Assert.True(LevelLogic.instance.blackPanel.activeSelf);
			Assert.True(StepUntil(() => Scene == "Score", 2));
			Assert.Equal(new[] { true, true, false, false }, StateManager.instance.activePlayers);
		}

		[Fact]
		public void Job09_Flag()
		{
			List<LevelPlayer> players = Level("Flag");
			Press(KeyCode.Space);
			LevelPlayer player = players[0];
			Flag[] flags = UnityEngine.Object.FindObjectsOfType<Flag>();
			// Flags are told apart by team: team 1's flag is taken as the player's own, and the
			// other one is the flag to capture.
			Flag own = flags[0].team == 1 ? flags[0] : flags[1];
			Flag other = flags[0].team == 1 ? flags[1] : flags[0];
			Vector2 home = other.transform.position;

			EngineHost.SetKey(KeyCode.D, true);
			// The player runs right until it carries the other flag, within 4 s.
			Assert.True(StepUntil(() => other.player == player, 4));
			EngineHost.SetKey(KeyCode.D, false);
			Step(0.5f);
			// While carried, the flag's centre sits flag_playerOffset above the player's top.
			Assert.Equal(player.GetTop() + LevelConfig.flag_playerOffset, other.GetCenterY(), 2);

			// Dropped by its dead carrier, the flag falls, counts down and goes home.
			player.Die();
			Step(0.5f);
			Assert.Null(other.player);
			Assert.False(other.rb.isKinematic);
			Assert.True(other.GetCenterY() < home.y);
			// The label shows the whole seconds left, rounded up. For example, with a
			// flag_returnTime of 5, after 0.5 s CeilToInt(4.5) gives "5".
			Assert.Equal(Mathf.CeilToInt(LevelConfig.flag_returnTime - 0.5f).ToString(), other.timeLeftLabel.text);
			Step(LevelConfig.flag_returnTime);
			// After the full return time, the flag is back exactly at home and kinematic again.
			Assert.Equal(home, (Vector2)other.transform.position);
			Assert.True(other.rb.isKinematic);
			// Away from home at its home height, it counts down too.
			other.transform.position = new Vector2(home.x - 1f, home.y);
			Step(LevelConfig.flag_returnTime + 0.1f);
			Assert.Equal(home, (Vector2)other.transform.position);

			// Taken again and brought to the team's own flag at home, it scores.
			Assert.True(StepUntil(() => !player.dead, 1));
			EngineHost.SetKey(KeyCode.D, true);
			Assert.True(StepUntil(() => other.player == player, 4));
			EngineHost.SetKey(KeyCode.D, false);
			EngineHost.SetKey(KeyCode.A, true);
			// Carrying the flag back left to the own flag scores for index 0 within 5 s, with the
			// player's left edge reaching past the own flag's right edge.
			Assert.True(StepUntil(() => StateManager.instance.scores[0] == 1, 5));
			EngineHost.SetKey(KeyCode.A, false);
			Assert.True(player.GetLeft() < own.GetRight());
			Assert.True(StepUntil(() => Scene == "Score", 2));
		}

		[Fact]
		public void Job10_Hill()
		{
			List<LevelPlayer> players = Level("Hill");
			Press(KeyCode.Space);
			Hill hill = UnityEngine.Object.FindObjectOfType<Hill>();

			EngineHost.SetKey(KeyCode.D, true);
			// The player walks right until its left edge is within 0.5 of the hill's centre x.
			Assert.True(StepUntil(() => players[0].GetLeft() > hill.GetCenterX() - 0.5f, 3));
			EngineHost.SetKey(KeyCode.D, false);
			// After 1.1 s on the hill, the countdown label is active and reads "14". The point
			// comes within hill_timeRequired, and then the hill stops playing.
			Step(1.1f);
			Assert.True(hill.timeLeftLabel.gameObject.activeSelf);
			Assert.Equal("14", hill.timeLeftLabel.text);
			Assert.True(StepUntil(() => StateManager.instance.scores[0] == 1, LevelConfig.hill_timeRequired));
			Assert.False(hill.playing);
			Assert.True(StepUntil(() => Scene == "Score", 2));
		}

		[Fact]
		public void Job11_Portals()
		{
			// Flag level 2 holds the two portals used here.
			LevelPlayer player = Level("Flag", 2)[0];
			Press(KeyCode.Space);
			Portal[] portals = UnityEngine.Object.FindObjectsOfType<Portal>();
			// The portal facing left is picked by its direction, and its pair is read from
			// otherPortalData.
			Portal left = portals[0].direction == Portal.PortalDirection.Left ? portals[0] : portals[1];
			Portal right = left.otherPortalData;

			EngineHost.SetKey(KeyCode.D, true);
			// Once the player's centre passes the right portal's centre x, the player must be at
			// most 0.2 past the portal's right edge and level with its centre to one decimal. A
			// Teleport effect must exist, and the left portal's audio must hold "teleport".
			Assert.True(StepUntil(() => player.GetCenterX() > right.GetCenterX(), 2));
			EngineHost.SetKey(KeyCode.D, false);
			Assert.True(player.GetLeft() < right.GetRight() + 0.2f);
			Assert.Equal(right.GetCenterY(), player.GetCenterY(), 1);
			Assert.NotNull(Named("Teleport(Clone)"));
			Assert.Equal("teleport", left.GetComponent<AudioSource>().clip.name);

			// A blast shot into the left portal leaves the right one horizontally.
			EngineHost.SetKey(KeyCode.A, true);
			Step(0.1f);
			EngineHost.SetKey(KeyCode.A, false);
			AimMouseAt(left.GetCenter());
			EngineHost.SetMouseButton(1, true);
			Step(1);
			EngineHost.SetMouseButton(1, false);
			Assert.True(StepUntil(() => UnityEngine.Object.FindObjectsOfType<Blast>().Length > 1, 2));
			// The blast moving exactly along -x must sit 0.01 left of the left portal's left edge,
			// with a Teleport effect at that edge's x, and must still carry energy.
			Blast sent = Array.Find(UnityEngine.Object.FindObjectsOfType<Blast>(), b => b.direction == new Vector2(-1, 0));
			Assert.Equal(left.GetLeft() - 0.01f, sent.GetCenterX(), 2);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "Teleport(Clone)" && Mathf.Abs(g.transform.position.x - left.GetLeft()) < 0.001f);
			Assert.True(sent.energy > 0);
		}

		[Fact]
		public void Job12_MovingPlatform()
		{
			Level("Deathmatch", 3);
			MovingPlatform platform = UnityEngine.Object.FindObjectOfType<MovingPlatform>();
			// The platform starts out waiting. After waitTimeAtEnd plus 0.1 s, it has risen above
			// startPosition.
			Assert.True(platform.waiting);
			Step(platform.waitTimeAtEnd + 0.1f);
			Assert.True(platform.transform.position.y > platform.startPosition.y);
			Assert.True(StepUntil(() => platform.waiting, 2));
			// It stops exactly on endPosition and stays there until just before waitTimeAtEnd runs
			// out. It then heads back down and reaches startPosition exactly within 2 s.
			Assert.Equal(platform.endPosition, (Vector2)platform.transform.position);
			Step(platform.waitTimeAtEnd - 0.1f);
			Assert.Equal(platform.endPosition, (Vector2)platform.transform.position);
			Step(0.5f);
			Assert.True(platform.GetCenterY() < platform.endPosition.y);
			Assert.True(StepUntil(() => (Vector2)platform.transform.position == platform.startPosition, 2));
		}

		[Fact]
		public void Job13_Tiles()
		{
			Level("Deathmatch");
			Tile[] tiles = UnityEngine.Object.FindObjectsOfType<Tile>();
			// Deathmatch level 1 has 29 tiles, all sharing LevelLogic's LevelTile sprite and none
			// with a BoxCollider2D of its own.
			Assert.Equal(29, tiles.Length);
			foreach (Tile tile in tiles)
			{
				Assert.Same(LevelLogic.instance.LevelTile, tile.GetComponent<SpriteRenderer>().sprite);
				Assert.Null(tile.GetComponent<BoxCollider2D>());
				// Repeat(x + 0.08, 0.16) - 0.08 is 0 for x on the 0.16 grid. For example, x 0.32
				// gives Repeat(0.40, 0.16) = 0.08, and minus 0.08 that is 0.
				Assert.Equal(0f, Mathf.Repeat(tile.transform.position.x + 0.08f, 0.16f) - 0.08f, 3);
			}
			// One FloorCollider spans FloorLeft to FloorRight. Its 0.32 height with an offset of
			// -0.16 puts its top at the object's own y.
			BoxCollider2D floor = Named("FloorCollider").GetComponent<BoxCollider2D>();
			Assert.Equal(new Vector2(0, -0.16f), floor.offset);
			Assert.Equal(new Vector2(Scenes.FloorRight - Scenes.FloorLeft, 0.32f), floor.size);
		}

		[Fact]
		public void Job14_MatchFlow()
		{
			Level("Flag");
			StateManager state = StateManager.instance;
			// Flag plays to 3 points, and LoadNextLevel goes through levels 1, 2 and 3 and then
			// back to 1.
			Assert.Equal(3, state.maxScore);
			state.LoadNextLevel();
			Assert.True(StepUntil(() => Scene == "Flag 2", 2));
			state.LoadNextLevel();
			Assert.True(StepUntil(() => Scene == "Flag 3", 2));
			state.LoadNextLevel();
			Assert.True(StepUntil(() => Scene == "Flag 1", 2));
			EngineHost.Step(Frame);

			// Start pauses and resumes; Select goes to the menu remembering who played.
			Press(KeyCode.Space);
			// Escape works as Start here: the first press sets paused with timeScale 0, and the
			// second puts 1 back. Return, as Select, reaches MainMenu with only the first player
			// marked active.
			Press(KeyCode.Escape);
			Assert.True(state.paused);
			Assert.Equal(0, Time.timeScale);
			Press(KeyCode.Escape);
			Assert.Equal(1, Time.timeScale);
			Press(KeyCode.Return);
			Assert.True(StepUntil(() => Scene == "MainMenu", 2));
			Assert.Equal(new[] { true, false, false, false }, state.activePlayers);

			// The next level starts with the players who played the last one.
			state.StartMode("Deathmatch");
			// Deathmatch plays to 10 points, and only players[0], who played before, is playing
			// again.
			Assert.Equal(10, state.maxScore);
			Assert.True(StepUntil(() => Scene == "Deathmatch 1", 2));
			Step(2 * Frame);
			Assert.True(LevelLogic.instance.players[0].playing);
			Assert.False(LevelLogic.instance.players[1].playing);

			// A score at maxScore makes LoadNextLevel go to MainMenu instead of the next level.
			state.scores[2] = state.maxScore;
			state.LoadNextLevel();
			Assert.True(StepUntil(() => Scene == "MainMenu", 2));
		}

		[Fact]
		public void Job15_SceneChange()
		{
			Scenes.Start();
			StateManager state = StateManager.instance;
			GameObject panel = new GameObject("Panel");
			panel.AddComponent<SpriteRenderer>();
			// A panel with a 1 s 2D out transition is placed in the first scene.
			BaseTransition2D transition = panel.AddComponent<BaseTransition2D>();
			transition.transitionOutAvailable = true;
			transition.transitionOutTime = 1f;

			// The out transition starts between 0.45 and 0.55 s, matching the 0.5 s given as the
			// last argument. At 1.45 s the first scene is still active, and Score arrives within
			// 0.3 s more.
			state.LoadScene("Score", true, null, 0f, 0.5f);
			Step(0.45f);
			Assert.False(transition.onTransitionOut);
			Step(0.1f);
			Assert.True(transition.onTransitionOut);
			Step(0.9f);
			Assert.Equal(Scenes.First, Scene);
			Assert.True(StepUntil(() => Scene == "Score", 0.3f));
			// The panel is destroyed with its scene, so Unity's null comparison is true for it.
			// The StateManager is kept and still counts as alive when read as a bool.
			Assert.True(panel == null);
			Assert.Same(state, StateManager.instance);
			Assert.True(state);
		}

		[Fact]
		public void Job16_MusicAndSound()
		{
			Level("Hill");
			SoundManager sound = SoundManager.instance;
			AudioSource music = sound.GetComponent<AudioSource>();
			// The music starts on the first level track and reaches musicVolume within 1.2 s.
			Assert.Contains(music.clip, sound.levelMusic);
			Assert.Same(sound.levelMusic[0], music.clip);
			Assert.True(music.isPlaying);
			Step(1.2f);
			Assert.Equal(sound.musicVolume, music.volume, 3);

			// Near the song's end the music fades out and the next song fades in.
			AudioClip first = music.clip;
			// Jumping to 3.1 s before the end starts a fade within 0.2 s. The next clip,
			// levelMusic[1], arrives within 4 s and is back at full volume 1.2 s later.
			music.time = music.clip.length - 3.1f;
			Step(0.2f);
			Assert.True(music.volume < sound.musicVolume);
			Assert.True(StepUntil(() => music.clip != first, 4));
			Assert.Same(sound.levelMusic[1], music.clip);
			Step(1.2f);
			Assert.Equal(sound.musicVolume, music.volume, 3);
			// PlayScoreMusic swaps to scoreMusic within 2 s.
			sound.PlayScoreMusic();
			Assert.True(StepUntil(() => music.clip == sound.scoreMusic, 2));
			// Asked for again after StopMusic, the same music plays on.
			Step(1.2f);
			sound.StopMusic();
			Step(0.3f);
			sound.PlayScoreMusic();
			Step(3f);
			Assert.True(music.isPlaying);
			Assert.Equal(sound.musicVolume, music.volume, 3);

			GameObject g = new GameObject("Source");
			AudioClip clip = new AudioClip("effect", 2);
			// The looping 2 s clip is still playing at 2.5 s, which shows it loops. StopSound
			// stops it at once.
			sound.PlaySound(g, clip, 0.5f, true);
			AudioSource source = g.GetComponent<AudioSource>();
			Assert.True(source.isPlaying && source.loop);
			Assert.Same(clip, source.clip);
			Step(2.5f);
			Assert.True(source.isPlaying);
			sound.StopSound(g, clip);
			Assert.False(source.isPlaying);
			// A one-shot leaves the clip assigned to the source stopped.
			sound.PlayOneShotSound(g, new AudioClip("shot", 1));
			Assert.False(source.isPlaying);

			// Muting fades AudioListener.volume to about half after 0.5 s and to 0 after 1.1 s.
			// Unmuting brings it back to 1 within 1.1 s.
			sound.muted = true;
			Step(0.5f);
			Assert.Equal(0.5f, AudioListener.volume, 1);
			Step(0.6f);
			Assert.Equal(0, AudioListener.volume);
			sound.muted = false;
			Step(1.1f);
			Assert.Equal(1, AudioListener.volume);
		}

		[Fact]
		public void Job17_LevelCamera()
		{
			List<LevelPlayer> players = Level("Hill");
			Camera cam = Camera.main;

			// With nobody to follow, the wheel zooms.
			EngineHost.SetScroll(new Vector2(0, 1));
			EngineHost.Step(Frame);
			EngineHost.SetScroll(Vector2.zero);
			Step(0.3f);
			Assert.Equal(3.6f - 0.5f, cam.orthographicSize, 3);

			// A tap sends Press to a listening object under it, but not while the camera is locked.
			GameObject button = new GameObject("Button");
			// The button sits at (6.4, 5) with a collider, a listener and a counter. One frame
			// lets them start before the mouse is placed on it.
			button.transform.position = new Vector2(6.4f, 5f);
			button.AddComponent<BoxCollider2D>();
			button.AddComponent<BaseInputListener>();
			PressCounter counter = button.AddComponent<PressCounter>();
			EngineHost.Step(Frame);
			EngineHost.SetMousePosition(cam.WorldToScreenPoint(button.transform.position));
			Game.InputManager.instance.cameraLock = true;
			Click(0);
			Assert.Equal(0, counter.presses);
			Game.InputManager.instance.cameraLock = false;
			Click(0);
			Assert.Equal(1, counter.presses);

			// Two players apart are framed with a margin, inside the level bounds.
			Gamepad();
			Press(KeyCode.Space);
			Step(3);
			float halfWidth = cam.orthographicSize * cam.aspect;
			Assert.InRange(cam.orthographicSize, 2.9f, 3.1f);
			Assert.Equal(halfWidth, cam.transform.position.x, 2);
			Assert.Equal(cam.orthographicSize, cam.transform.position.y, 2);
			Assert.InRange(players[0].GetCenterX(), cam.transform.position.x - halfWidth, players[1].GetCenterX());
			Assert.InRange(players[1].GetCenterX(), players[0].GetCenterX(), cam.transform.position.x + halfWidth);
		}

		/// <summary>
		/// Counts calls to Press. The test expects a tap to reach this private method by its name.
		/// </summary>
		class PressCounter : MonoBehaviour
		{
			public int presses;

			void Press()
			{
				presses++;
			}
		}

		[Fact]
		public void Job18_InputGroups()
		{
			Scenes.Start();
			// These are listeners in groups 0, 1 and 2. After two frames, group 0 and the highest
			// group react, and group 1 does not.
			BaseInputListener always = new GameObject("Group0").AddComponent<BaseInputListener>();
			BaseInputListener low = new GameObject("Group1").AddComponent<BaseInputListener>();
			low.inputGroup = 1;
			BaseInputListener high = new GameObject("Group2").AddComponent<BaseInputListener>();
			high.inputGroup = 2;
			Step(2 * Frame);
			Assert.True(always.ShouldReactToInput());
			Assert.False(low.ShouldReactToInput());
			Assert.True(high.ShouldReactToInput());

			// With group 2 disabled, group 1 reacts one frame later.
			high.enabled = false;
			EngineHost.Step(Frame);
			Assert.True(low.ShouldReactToInput());
		}

		[Fact]
		public void Job19_BasicExample()
		{
			Scenes.Start();
			// Loads the BasicExample scene directly and attaches a gamepad that drives the cube.
			SceneManager.LoadSceneAsync("BasicExample", LoadSceneMode.Single);
			EngineHost.Step(Frame);
			GameObject cube = UnityEngine.Object.FindObjectOfType<BasicExample.BasicExample>().gameObject;
			Material material = cube.GetComponent<Renderer>().material;
			InputDevice pad = new InputDevice("Gamepad");
			InControl.InputManager.AttachDevice(pad);

			// Holding the left stick fully for 0.1 s, which is 6 frames, turns the cube to -50
			// degrees about y. That reads as 310, because localEulerAngles are kept between 0 and
			// 360.
			pad.SetControl(InputControlType.LeftStickX, 1);
			Step(0.1f);
			Assert.Equal(360 - 50, cube.transform.localEulerAngles.y, 1);
			pad.SetControl(InputControlType.LeftStickX, 0);
			// The colour depends on the held buttons: Action1 gives (1, 0.5, 0.5), both give (0.5,
			// 0.5, 0), Action2 alone gives (0.5, 1, 0.5), and none gives white.
			pad.SetControl(InputControlType.Action1, 1);
			EngineHost.Step(Frame);
			Assert.Equal(new Color(1, 0.5f, 0.5f), material.color);
			pad.SetControl(InputControlType.Action2, 1);
			EngineHost.Step(Frame);
			Assert.Equal(new Color(0.5f, 0.5f, 0), material.color);
			pad.SetControl(InputControlType.Action1, 0);
			EngineHost.Step(Frame);
			Assert.Equal(new Color(0.5f, 1, 0.5f), material.color);
			pad.SetControl(InputControlType.Action2, 0);
			EngineHost.Step(Frame);
			Assert.Equal(Color.white, material.color);
		}

		[Fact]
		public void Rules_ScoresAndSlots()
		{
			// In Deathmatch a death with no hitter costs the dying player a point; no score falls
			// under 0.
			LevelPlayer player = Level("Deathmatch")[0];
			Press(KeyCode.Space);
			StateManager state = StateManager.instance;
			// AddScore(1, 2) gives player 1, at index 0, two points. A death with nobody to blame
			// drops that to 1, and AddScore(1, -5) stops at 0.
			state.AddScore(1, 2);
			EngineHost.SetKey(KeyCode.A, true);
			Assert.True(StepUntil(() => player.dead, 4));
			EngineHost.SetKey(KeyCode.A, false);
			Assert.Equal(1, state.scores[0]);
			state.AddScore(1, -5);
			Assert.Equal(0, state.scores[0]);

			Scenes.Start();
			GamepadManager manager = GamepadManager.instance;
			Press(KeyCode.Space);
			// Slots are numbered from 1, so both slot 0 and maxPlayers + 1 give null.
			Assert.NotNull(manager.GetInputActions(1));
			Assert.Null(manager.GetInputActions(0));
			Assert.Null(manager.GetInputActions(manager.maxPlayers + 1));

			// With one player, one slot reads the gamepad and the keyboard together.
			manager.maxPlayers = 1;
			// ResetDevices applies the new maxPlayers. After it, the gamepad's Action3 and the
			// right mouse button each press the same Action3.
			manager.ResetDevices();
			InputActions both = manager.GetInputActions(1);
			Assert.Equal(InputActionsType.gamepadKeyboard, both.type);
			InputDevice pad = new InputDevice("Gamepad");
			InControl.InputManager.AttachDevice(pad);
			pad.SetControl(InputControlType.Action3, 1);
			EngineHost.Step(Frame);
			Assert.True(both.Action3.IsPressed);
			pad.SetControl(InputControlType.Action3, 0);
			EngineHost.SetMouseButton(1, true);
			EngineHost.Step(Frame);
			Assert.True(both.Action3.IsPressed);
		}

		[Fact]
		public void Rules_OwnBomb()
		{
			List<LevelPlayer> players = TwoPlayers("Hill");
			LevelPlayer thrower = players[1];

			// Thrown down it touches its thrower at once, before bomb_triggerTime, and spares it.
			AimMouseAt(thrower.GetCenter() + new Vector2(0, -1));
			Click(2);
			Step(1);
			Assert.False(thrower.dead);

			// Thrown up it falls back later and kills its thrower.
			Step(LevelConfig.bomb_fullLife + LevelConfig.player_bombCooldown);
			AimMouseAt(thrower.GetCenter() + new Vector2(0, 1));
			Click(2);
			Assert.True(StepUntil(() => thrower.dead, 3));
			// The thrower is recorded as its own blastSender.
			Assert.Same(thrower, thrower.blastSender);
		}
	}
}
