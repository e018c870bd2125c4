/*
 * Runs one team's flag in a capture-the-flag round. An opposing player picks it up by touch, and
 * it then rides above them each frame. If the carrier dies, it drops as a physics body, and once
 * loose away from home it counts down and snaps back. A same-team player who touches this flag
 * while it sits at home and while carrying the other flag ends the level and scores for this team.
 * Start needs otherFlag to hold a Flag component.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class Flag : BaseMonoBehaviour2D
	{
		[HideInInspector]
		public Rigidbody2D rb;

		[HideInInspector]
		public LevelPlayer player;

		public TextMesh timeLeftLabel;

		public int team;

		public GameObject otherFlag;
		/// <summary>
		/// Cached from otherFlag in Start and read on trigger contact to see whether the touching
		/// teammate carries the opposing flag.
		/// </summary>
		Flag otherFlagData;

		Vector2 originalPosition;
		/// <summary>
		/// Seconds left before a loose flag returns; reset to flag_returnTime on a collision pickup
		/// and on return.
		/// </summary>
		float returnTime;

		BoxCollider2D coll;

		/// <summary>
		/// Cleared by EndLevel so that, after a capture, the flag stops following, counting down
		/// and reacting to contact.
		/// </summary>
		bool playing;
	

		void Awake()
		{
			timeLeftLabel.text = string.Empty;
			returnTime = LevelConfig.flag_returnTime;
			originalPosition = transform.position;
			player = null;
			rb = GetComponent<Rigidbody2D> ();
			// Starts kinematic so gravity cannot move it from home; only a carrier's death makes
			// it dynamic.
			rb.isKinematic = true;
			rb.gravityScale = LevelConfig.flag_gravityFactor;
			coll = GetComponent<BoxCollider2D> ();
		}

		void Start()
		{
			playing = true;
			otherFlagData = otherFlag.GetComponent<Flag> ();
		}

		void Update()
		{
			if (playing) {
				if (player != null) {
					SetCenter (player.GetCenter ().x, player.GetTop () + LevelConfig.flag_playerOffset);
					if (player.dead) {
						// Dropped at the carrier's centre, then made dynamic and solid so gravity
						// and blasts move it and the next pickup arrives through
						// OnCollisionEnter2D.
						SetCenter (player.GetCenter ());
						player = null;
						rb.isKinematic = false;
						coll.isTrigger = false;
					}
				} else {
					// Away from home on either axis, the flag counts down.
					if (transform.position.x != originalPosition.x 
						|| transform.position.y != originalPosition.y) {
						returnTime -= Time.deltaTime;
						if (returnTime > 0) {
							// Shows whole seconds rounded up, e.g. 4.2 left shows 5.
							timeLeftLabel.text = Mathf.CeilToInt(returnTime).ToString ();
						} else {
							ReturnToOrigin ();
						}
					}
				}
			}
		}

		void EndLevel()
		{
			playing = false;
			StateManager.instance.SetActivePlayers (LevelLogic.instance.players);
			StateManager.instance.AddScore (team, 1);
			StateManager.instance.ShowScoreScreen ();
			LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D> ().StartTransitionIn ();
			LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D> ().transitionOutAvailable = false;
		}

		void ReturnToOrigin()
		{
			timeLeftLabel.text = string.Empty;
			rb.isKinematic = true;
			coll.isTrigger = true;
			rb.velocity = Vector2.zero;
			transform.position = originalPosition;
			returnTime = LevelConfig.flag_returnTime;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if (playing) {
				if (other.tag == "Player" && player == null) {
					var otherPlayer = other.GetComponent<LevelPlayer> ();

					if (otherPlayer.team != team) {
						player = otherPlayer;
					} else { //If player is from the same team then check this flags position
						// The home check is an exact match with the spawn position, so the scoring
						// teammate must touch an undisturbed flag.
						if (transform.position.x == originalPosition.x
						   && transform.position.y == originalPosition.y) { //if its where it should, then check other flag

							if (otherFlagData.player == otherPlayer) {
								EndLevel ();
							}
						}
					}
				}
			}
		}

		void OnCollisionEnter2D(Collision2D other)
		{
			if (playing) {
				if (other.gameObject.tag == "Player" && player == null) {
					var otherPlayer = other.gameObject.GetComponent<LevelPlayer> ();

					if (otherPlayer.team != team) {
						// Turning a dropped flag back into a kinematic trigger lets it follow the
						// new carrier without physics pushing it.
						rb.isKinematic = true;
						coll.isTrigger = true;
						player = otherPlayer;
						returnTime = LevelConfig.flag_returnTime;
						timeLeftLabel.text = string.Empty;
					}
				}
			}
		}

		public void ReceiveBlast(float energy, Vector2 dir)
		{
			// Only a loose, dynamic flag reacts. Each axis is clamped on its own, e.g. velocity.x
			// 1, energy 10 and dir.x 1 give 1 + 10 * 1 * 0.2 = 3, clamped to 2.
			if (player == null && !rb.isKinematic) {
				var dest = new Vector2 ();
				dest.x = Mathf.Clamp (rb.velocity.x + (energy * dir.x * LevelConfig.flag_blastFactor), -LevelConfig.flag_maxVel, LevelConfig.flag_maxVel);
				dest.y = Mathf.Clamp (rb.velocity.y + (energy * dir.y * LevelConfig.flag_blastFactor), -LevelConfig.flag_maxVel, LevelConfig.flag_maxVel);

				rb.velocity = dest;

			}
		}
	}
}
