/*
 * Holds the game's tuning values as public static fields grouped by prefix, read directly wherever
 * they are used, for instance by Flag and Hill. They are neither const nor readonly, so any code
 * can change them at runtime and later reads see the new value.
 */
namespace Game
{
	public class LevelConfig
	{
		//player
		public static float player_deadCooldown = 3;
		public static float player_invulnerableCooldown = 2;
		public static float player_jumpSpeed = 6; 
		public static float player_doubleJumpSpeed = 6; 
		public static float player_moreJumpSpeed = 3; 
		public static float player_runSpeed = 3;
		public static float player_gravity = 1.5f;
		public static float player_bombCooldown = 6;
		public static float player_shotAimingMaxTime = 5;
		public static float player_vacuumAimingMaxTime = 5;
		public static float player_energyRegainTime = 4;
		public static float player_aimLineLong = 1;
		public static float player_blastFactor = 0.3f;
		public static float player_standingTraction = 4;
		public static float player_airTraction = 2;
		public static float player_maxVel = 8;
		public static float player_woundedTime = 10;
		public static float player_safeVelocity = 0.5f;

		//blast
		public static float blast_segmentNum = 15;
		public static float blast_totalAngle = 70;
		public static float blast_blastSpeed = 6;
		public static float blast_energyDecay = 50;


		//bomb
		public static float bomb_blastFactor = 0.3f;
		public static float bomb_shootSpeed = 5;
		public static float bomb_fullLife = 5;
		public static float bomb_gravityFactor = 0.5f;
		public static float bomb_triggerTime = 0.1f;
		public static float bomb_maxVel = 5;

		//vacuum
		public static float vacuum_powerFactor = 40;
		public static float vacuum_totalAngle = 10;
		public static float vacuum_lenght = 6;
		public static float vacuum_segments = 5;

		//level logic
		public static float level_boundariesX1 = 1.5f;
		public static float level_boundariesX2 = 1.5f;
		public static float level_boundariesY1 = 1.5f;
		public static float level_boundariesY2 = 1.5f;

		public static int level_playersMax = 4;

		public static int game_defaultMaxScore = 3;
		public static int game_deathmatchMaxScore = 10;

		//Flag
		public static float flag_returnTime = 5;
		/// <summary>
		/// Gap between the carrier's top and the flag's centre.
		/// </summary>
		public static float flag_playerOffset = 0.25f;
		public static float flag_blastFactor = 0.2f;
		/// <summary>
		/// Applied as the flag's gravityScale in Awake, so later changes reach only flags that wake
		/// afterwards.
		/// </summary>
		public static float flag_gravityFactor = 0.3f;
		/// <summary>
		/// Clamped per axis, so diagonal speed can reach about 2.83.
		/// </summary>
		public static float flag_maxVel = 2;

		//Hill
		public static float hill_timeRequired = 15;
	}
}
