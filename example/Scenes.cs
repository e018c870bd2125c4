/*
 * Builds every scene in code. Start resets EngineHost and InControl, registers one builder per
 * scene name, and then loads Managers. The scene names are Managers, Score, MainMenu, BasicExample
 * and nine levels named by mode and number, such as "Deathmatch 1". BuildLevel assembles a level
 * from the layout constants in a fixed order: LevelLogic, black panel, camera, floor tiles and
 * colliders, shared prefabs, four players, and then the objects for the mode and the level number.
 * Thing and Box make scene objects, EngineHost.Prefab makes prefabs, and PerPlayer fills arrays
 * whose index i belongs to player i + 1.
 */
using System.Collections.Generic;
using Base;
using Game;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Does the host's part: builds in code what the game's scenes and prefabs would hold, with
	/// blank placeholder art, and registers the scenes with the engine stand-in.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// BuildManagers runs for this scene; it makes the StateManager, SoundManager and
		/// GamepadManager objects.
		/// </summary>
		public const string First = "Managers";
		/// <summary>
		/// FloorTop is the y of the floor's surface. Tiles are 0.32 tall and centred at FloorTop -
		/// 0.16 = 1.12, so their tops sit at 1.28. Players are 0.32 tall and placed at FloorTop +
		/// 0.16 = 1.44, so their boxes start on that surface.
		/// </summary>
		public const float FloorTop = 1.28f;
		public const float FloorLeft = 1.6f;
		public const float FloorRight = 11.2f;
		/// <summary>
		/// The wall block is centred at WallLeft + 0.16 and is 0.32 wide, so it spans x 10.24 to
		/// 10.56. It is 0.96 tall and centred at FloorTop + 0.48, so it spans y 1.28 to 2.24.
		/// </summary>
		public const float WallLeft = 10.24f;
		/// <summary>
		/// One spawn x per player, read as SpawnX[playerNum - 1]; four entries match the four
		/// players built in each level.
		/// </summary>
		public static readonly float[] SpawnX = { 2.8f, 4.8f, 7.6f, 9.2f };

		/// <summary>
		/// An empty world with every scene registered and the first scene loaded.
		/// </summary>
		public static void Start()
		{
			EngineHost.Reset();
			InControl.InputManager.Reset();
			EngineHost.RegisterScene(First, BuildManagers);
			// Score and MainMenu get empty builders, so loading them creates no objects from this
			// class.
			EngineHost.RegisterScene("Score", () => { });
			EngineHost.RegisterScene("MainMenu", () => { });
			EngineHost.RegisterScene("BasicExample", BuildBasicExample);
			foreach (string mode in new[] { "Deathmatch", "Flag", "Hill" })
			{
				for (int level = 1; level <= 3; level++)
				{
					string m = mode;
					// l is a fresh copy for each pass because the for loop's level is one variable
					// for all passes. A lambda capturing level itself would see 4 once the loop
					// ended and build a level that matches neither 2 nor 3.
					int l = level;
					EngineHost.RegisterScene(mode + " " + level, () => BuildLevel(m, l));
				}
			}
			EngineHost.LoadScene(First);
		}

		static void BuildManagers()
		{
			new GameObject("StateManager").AddComponent<StateManager>();

			SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
			sound.menuMusic = new AudioClip("menuMusic", 60);
			sound.scoreMusic = new AudioClip("scoreMusic", 30);
			sound.levelMusic = new List<AudioClip> { new AudioClip("level1Music", 90), new AudioClip("level2Music", 100), new AudioClip("level3Music", 110) };

			GamepadManager gamepads = new GameObject("GamepadManager").AddComponent<GamepadManager>();
			// Four players, matching the four LevelPlayer objects every level builds.
			gamepads.maxPlayers = 4;
			gamepads.allowKeyboard = true;
			gamepads.allowGamepads = true;
		}

		static void BuildBasicExample()
		{
			GameObject cube = new GameObject("Cube");
			// The MeshRenderer provides the Renderer whose material colour Program reads to report
			// the cube's tint.
			cube.AddComponent<MeshRenderer>();
			cube.AddComponent<BasicExample.BasicExample>();
			new GameObject("InControl").AddComponent<InControl.InControlManager>();
		}

		static Sprite Blank(string name, float width, float height)
		{
			// The sprite has only a name and a size, with no image.
			return new Sprite(name, width, height);
		}

		static GameObject Thing(string name, Vector2 position, Sprite sprite)
		{
			GameObject g = new GameObject(name);
			g.transform.position = position;
			// A null sprite means no SpriteRenderer is added; the hill relies on this.
			if (sprite != null)
				g.AddComponent<SpriteRenderer>().sprite = sprite;
			return g;
		}

		static BoxCollider2D Box(GameObject g, Vector2 size, bool trigger)
		{
			BoxCollider2D box = g.AddComponent<BoxCollider2D>();
			box.size = size;
			box.isTrigger = trigger;
			return box;
		}

		/// <summary>
		/// A placeholder effect prefab: a particle system and nothing else.
		/// </summary>
		static GameObject Effect(string name)
		{
			GameObject g = EngineHost.Prefab(name);
			g.AddComponent<ParticleSystem>();
			return g;
		}

		static GameObject[] PerPlayer(System.Func<int, GameObject> make)
		{
			GameObject[] list = new GameObject[4];
			// make is called with 1 to 4, so list[0] holds player 1's object.
			for (int i = 0; i < 4; i++)
				list[i] = make(i + 1);
			return list;
		}

		static GameObject TextLabel(GameObject parent)
		{
			GameObject label = new GameObject("Label");
			label.AddComponent<TextMesh>();
			// The label is placed 0.5 above its parent before being parented, so it starts at that
			// offset.
			label.transform.position = parent.transform.position + new Vector3(0, 0.5f);
			label.transform.parent = parent.transform;
			return label;
		}

		static void BuildLevel(string mode, int level)
		{
			// The level logic wakes first: the tiles read its tile sprite when they wake.
			LevelLogic logic = new GameObject("LevelLogic").AddComponent<LevelLogic>();
			logic.LevelTile = Blank("levelTile", 0.32f, 0.32f);
			logic.team1Indicator = EngineHost.Prefab("Team1Indicator");
			logic.team1Indicator.AddComponent<SpriteRenderer>().sprite = Blank("team1", 0.16f, 0.08f);
			logic.team2Indicator = EngineHost.Prefab("Team2Indicator");
			logic.team2Indicator.AddComponent<SpriteRenderer>().sprite = Blank("team2", 0.16f, 0.08f);

			// The panel is 12.8 by 7.2 and centred at (6.4, 3.6), covering the same area as the
			// camera bounds set below.
			logic.blackPanel = Thing("BlackPanel", new Vector2(6.4f, 3.6f), Blank("black", 12.8f, 7.2f));
			logic.blackPanel.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
			BaseTransition2D panelTransition = logic.blackPanel.AddComponent<BaseTransition2D>();
			panelTransition.transitionOutAutoStart = true;
			panelTransition.transitionOutAvailable = true;

			GameObject cameraObject = new GameObject("Main Camera");
			// Camera.main looks up this tag; Program uses it to turn world positions into mouse
			// positions.
			cameraObject.tag = "MainCamera";
			// z = -10 places the camera in front of the sprites, which sit at z = 0.
			cameraObject.transform.position = new Vector3(6.4f, 3.6f, -10f);
			cameraObject.AddComponent<Camera>();
			LevelCameraLogic cameraLogic = cameraObject.AddComponent<LevelCameraLogic>();
			cameraLogic.followX = cameraLogic.followY = true;
			cameraLogic.boundX = cameraLogic.boundY = cameraLogic.boundZoom = true;
			// The bounds 0 to 12.8 by 0 to 7.2 match the area the black panel covers.
			cameraLogic.leftBound = 0;
			cameraLogic.rightBound = 12.8f;
			cameraLogic.bottomBound = 0;
			cameraLogic.topBound = 7.2f;
			cameraLogic.zoomMin = 2f;
			cameraLogic.canMove = cameraLogic.canDrag = cameraLogic.canZoom = true;
			cameraLogic.canWheel = cameraLogic.canPinch = cameraLogic.canPress = true;

			// The floor's tiles, ending short of both sides; one placeholder tile is left empty.
			for (float x = FloorLeft + 0.16f; x < FloorRight; x += 0.32f)
			{
				// x runs 1.76, 2.08, … up to 11.04, giving 30 tiles with centres 0.01 to the
				// right. Only the first x is below 2, so only the first tile gets the "emptyTile"
				// sprite.
				GameObject tile = Thing("Tile", new Vector2(x + 0.01f, FloorTop - 0.16f), Blank(x < 2 ? "emptyTile" : "tile", 0.32f, 0.32f));
				Box(tile, new Vector2(0.32f, 0.32f), false);
				tile.AddComponent<Tile>();
			}
			// The colliders under the tiles: the floor, and one wall block standing on it.
			GameObject floor = new GameObject("FloorCollider");
			floor.transform.position = new Vector2((FloorLeft + FloorRight) / 2, FloorTop);
			// The collider is 9.6 wide and centred at x 6.4, so it spans 1.6 to 11.2. Its offset
			// puts its centre at y 1.11, so its 0.3 height spans 0.96 to 1.26.
			Box(floor, new Vector2(FloorRight - FloorLeft, 0.3f), false).offset = new Vector2(0, -0.17f);
			floor.AddComponent<ColliderTile>();
			GameObject wall = new GameObject("WallCollider");
			wall.transform.position = new Vector2(WallLeft + 0.16f, FloorTop + 0.48f);
			Box(wall, new Vector2(0.32f, 0.96f), false);
			wall.AddComponent<ColliderTile>();

			// Prefabs shared by the four players.
			GameObject energyBar = EngineHost.Prefab("EnergyBar");
			GameObject energyFill = EngineHost.Prefab("EnergyFill");
			energyFill.AddComponent<SpriteRenderer>().sprite = Blank("energy", 0.32f, 0.04f);
			energyFill.AddComponent<BaseFillBar2D>();
			// Parenting the fill under the bar makes the EnergyBar prefab carry the fill as a
			// child.
			energyFill.transform.parent = energyBar.transform;
			GameObject bombMarker = EngineHost.Prefab("BombMarker");
			bombMarker.AddComponent<SpriteRenderer>().sprite = Blank("bombMarker", 0.08f, 0.08f);

			GameObject blast = EngineHost.Prefab("Blast");
			// Layers used in this file: players 8 to 11 (7 + n), blast and blast segments 12,
			// bombs 13, flags 14, hill and portals 15.
			blast.layer = 12;
			blast.AddComponent<Blast>().blastSegmentPrefab = PerPlayer(n =>
			{
				GameObject segment = EngineHost.Prefab("BlastSegment " + n);
				segment.tag = "Blast";
				segment.layer = 12;
				// pSystem points at the ParticleSystem added to the same segment object.
				segment.AddComponent<BlastSegment>().pSystem = segment.AddComponent<ParticleSystem>();
				Box(segment, new Vector2(1f, 0.16f), true);
				segment.AddComponent<Rigidbody2D>().isKinematic = true;
				return segment;
			});

			GameObject vacuum = EngineHost.Prefab("Vacuum");
			vacuum.AddComponent<Vacuum>().particlesPrefab = PerPlayer(n => Effect("VacuumParticles " + n));

			RuntimeAnimatorController[] controllers = new RuntimeAnimatorController[4];
			for (int i = 0; i < 4; i++)
				controllers[i] = new RuntimeAnimatorController { name = "Player " + (i + 1) };
			GameObject[] jumps = PerPlayer(n => Effect("Jump " + n));
			GameObject[] deaths = PerPlayer(n => Effect("Death " + n));
			GameObject[] spawns = PerPlayer(n => Effect("Spawn " + n));
			GameObject[] bombs = PerPlayer(n =>
			{
				GameObject bomb = EngineHost.Prefab("Bomb " + n);
				bomb.tag = "Bomb";
				bomb.layer = 13;
				bomb.AddComponent<SpriteRenderer>().sprite = Blank("bomb", 0.16f, 0.16f);
				bomb.AddComponent<Rigidbody2D>();
				Box(bomb, new Vector2(0.16f, 0.16f), false);
				bomb.AddComponent<ParticleSystem>();
				bomb.AddComponent<Bomb>();
				return bomb;
			});

			for (int n = 1; n <= 4; n++)
			{
				GameObject g = Thing("Player " + n, new Vector2(SpawnX[n - 1], FloorTop + 0.16f), Blank("player", 0.32f, 0.32f));
				g.tag = "Player";
				// Player 1 gets layer 8 and player 4 gets layer 11.
				g.layer = 7 + n;
				g.AddComponent<Rigidbody2D>();
				Box(g, new Vector2(0.32f, 0.32f), false);
				g.AddComponent<Animator>();
				g.AddComponent<LineRenderer>();
				LevelPlayer player = g.AddComponent<LevelPlayer>();
				player.playerNum = n;
				player.animatorController = controllers;
				player.energyBarPrefab = energyBar;
				player.bombMarkerPrefab = bombMarker;
				player.jumpPrefab = jumps;
				player.deathPrefab = deaths;
				player.spawnPrefab = spawns;
				player.blastPrefab = blast;
				player.bombPrefab = bombs;
				player.vacuumPrefab = vacuum;
				player.jumpSound = new AudioClip("jump", 0.3f);
				player.shootBlastSound = new AudioClip("shootBlast", 0.5f);
				player.shootBombSound = new AudioClip("shootBomb", 0.4f);
				player.fallSound = new AudioClip("fall", 0.3f);
				player.vacuumSound = new AudioClip("vacuum", 1f);
				player.deathSound = new AudioClip("death", 0.8f);
				player.chargeSound = new AudioClip("charge", 1f);
				player.spawnSound = new AudioClip("spawn", 0.6f);
				// Players are added in order 1 to 4, so players[n - 1].playerNum is n.
				logic.players.Add(player);
			}
			// The camera gets a copy of the four-player list as it stands here; players added to
			// logic.players later would not be in it.
			cameraLogic.players = logic.players.ToArray();

			if (mode == "Flag")
			{
				Flag flag1 = BuildFlag(1, 2.4f);
				Flag flag2 = BuildFlag(2, 9.6f);
				flag1.otherFlag = flag2.gameObject;
				// Each flag refers to the other, so the pair is linked both ways.
				flag2.otherFlag = flag1.gameObject;
			}
			else if (mode == "Hill")
			{
				// With no sprite, the hill is only a trigger box and a label.
				GameObject hill = Thing("Hill", new Vector2(6.4f, FloorTop + 0.32f), null);
				hill.layer = 15;
				Box(hill, new Vector2(1.6f, 0.64f), true);
				hill.AddComponent<Hill>().timeLeftLabel = TextLabel(hill).GetComponent<TextMesh>();
			}

			// Level 1 adds nothing beyond the shared layout; level 2 adds linked portals, and
			// level 3 adds a moving platform.
			if (level == 2)
			{
				Portal left = BuildPortal(3.6f, Portal.PortalDirection.Left);
				Portal right = BuildPortal(8.4f, Portal.PortalDirection.Right);
				left.otherPortal = right.gameObject;
				right.otherPortal = left.gameObject;
			}
			else if (level == 3)
			{
				GameObject platform = Thing("MovingPlatform", new Vector2(6.4f, 2.4f), Blank("platform", 0.96f, 0.16f));
				Box(platform, new Vector2(0.96f, 0.16f), false);
				MovingPlatform moving = platform.AddComponent<MovingPlatform>();
				// The start position equals the platform's placed position, and the end is 1.2
				// higher.
				moving.startPosition = new Vector2(6.4f, 2.4f);
				moving.endPosition = new Vector2(6.4f, 3.6f);
				moving.speed = 1f;
				moving.waitTimeAtEnd = 1f;
			}
		}

		static Flag BuildFlag(int team, float x)
		{
			// The flag is centred at FloorTop + 0.32 = 1.6; its 0.32 height spans 1.44 to 1.76.
			GameObject g = Thing("Flag " + team, new Vector2(x, FloorTop + 0.32f), Blank("flag", 0.16f, 0.32f));
			g.tag = "Flag";
			g.layer = 14;
			g.AddComponent<Rigidbody2D>();
			Box(g, new Vector2(0.16f, 0.32f), true);
			Flag flag = g.AddComponent<Flag>();
			flag.team = team;
			flag.timeLeftLabel = TextLabel(g).GetComponent<TextMesh>();
			return flag;
		}

		static Portal BuildPortal(float x, Portal.PortalDirection direction)
		{
			GameObject g = Thing("Portal " + direction, new Vector2(x, FloorTop + 0.32f), Blank("portal", 0.32f, 0.64f));
			g.layer = 15;
			Box(g, new Vector2(0.32f, 0.64f), true);
			Portal portal = g.AddComponent<Portal>();
			portal.direction = direction;
			// Each portal gets its own Teleport effect prefab.
			portal.teleportEffect = Effect("Teleport");
			portal.teleportSound = new AudioClip("teleport", 0.5f);
			return portal;
		}
	}
}
