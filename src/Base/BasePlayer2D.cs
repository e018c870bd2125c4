/*
 * Runs a 2D player's life cycle. Awake hides the sprite and freezes the body until StartPlaying.
 * Update counts down the dead and invulnerable timers and routes input, and FixedUpdate probes the
 * four sides before subclasses set velocity. Die and Revive switch the controller, sprite, energy
 * and lives together, and Revive returns the player to where it stood on Awake. An idle player
 * waits for Space; ManageInput and UpdateVelocity are left to subclasses.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// 2D counterpart of BasePlayer: lives, energy, timed death and respawn, brief invulnerability
	/// after respawn and four-side contact checks on a sprite with a box collider.
	/// </summary>
	public class BasePlayer2D : BaseMonoBehaviour2D
	{
		public int playerNum;
		
		[HideInInspector]
		public int lives = 1000;
		[HideInInspector]
		public bool playing;
		[HideInInspector]
		public bool dead = true;
		[HideInInspector]
		public Vector2 startPos = Vector2.zero;
		[HideInInspector]
		public float energy = 100;
		[HideInInspector]
		public float maxEnergy = 100;
		protected float deadCooldown = 1f;
		protected float currentDeadCooldown;

		[HideInInspector]
		public bool invulnerable;
		protected float invulnerableCooldown;
		protected float currentInvulnerableCooldown;

		//Auxiliar components
		protected SpriteRenderer spriteRenderer;
		protected BoxCollider2D boxCollider;
		protected Rigidbody2D rigidBody;

		//Collision stuff
		protected bool collidingUp;
		protected bool collidingDown;
		protected bool collidingRight;
		protected bool collidingLeft;
		protected float collideBoxHalfSize = 0.001f;
		protected float collideBoxOffset = 0.001f;

		protected BaseInputListener inputListener;

		protected virtual void Awake()
		{
			inputListener = GetComponent<BaseInputListener>();
			if(inputListener == null)
				inputListener = gameObject.AddComponent<BaseInputListener>();
			spriteRenderer = GetComponent<SpriteRenderer>();

			// Taken once here, this is the respawn point for every Revive.
			startPos = new Vector2(transform.position.x, transform.position.y);

			if(spriteRenderer != null)
				spriteRenderer.enabled = false;
			
			rigidBody = gameObject.GetComponent<Rigidbody2D>();
			boxCollider = gameObject.GetComponent<BoxCollider2D>();
			
			// The player starts with its collider off and its body kinematic until the first
			// Revive.
			EnableController(false);
		}

		protected virtual void Update()
		{
			if(playing)
			{
				if(dead)
				{
					// With no lives left Revive does nothing and the timer stays spent, so the
					// player stays dead and Revive is retried each frame.
					if(currentDeadCooldown <= 0)
					{
						Revive();
					}
					else
					{
						currentDeadCooldown -= Time.deltaTime;
					}
				}
				else
				{
					// Alpha stays at half while the timer runs; once it reaches 0 or below, the
					// next update ends invulnerability and restores full alpha.
					if(invulnerable && currentInvulnerableCooldown <= 0)
					{
						invulnerable = false;
						ChangeColorAlpha(1, false);
					}
					else if(invulnerable)
					{
						currentInvulnerableCooldown -= Time.deltaTime;
						ChangeColorAlpha(0.5f, false);
					}

					if(inputListener.ShouldReactToInput())
					{
						ManageInput();
					}
				}
			}
			else if(inputListener.ShouldReactToInput())
			{
				ListenToWakeInput();
			}
		}

		protected virtual void FixedUpdate()
		{
			if(playing && !dead)
			{
				// Contacts are refreshed first, so UpdateVelocity sees this step's sides.
				UpdateCollisions();
				UpdateVelocity();
			}
		}

		public virtual void StartPlaying()
		{
			if(!playing)
			{
				playing = true;
				// Revives at once, skipping the death countdown; a second call while playing does
				// nothing.
				Revive();
			}
		}

		public virtual void Revive()
		{
			if(lives > 0)
			{
				EnableController(true);
	
				dead = false;
				invulnerable = true;
				energy = maxEnergy;
				currentInvulnerableCooldown = invulnerableCooldown;
				if(spriteRenderer != null)
					spriteRenderer.enabled = true;
	
				ChangePosXY(startPos);
				// The body starts at rest; no velocity carries over from before death.
				if(rigidBody != null)
					rigidBody.velocity = Vector2.zero;
			}
		}

		public virtual void Die()
		{
			// An invulnerable or already dead player ignores the call, so a death costs one life.
			if(playing && !dead && !invulnerable)
			{
				EnableController(false);
				
				dead = true;
				energy = 0;
				lives--;
				invulnerable = false;
				if(spriteRenderer != null)
					spriteRenderer.enabled = false;
				
				// With the default 1 second at 60 frames per second, Update revives the player
				// about 60 frames later.
				currentDeadCooldown = deadCooldown;
			}
		}

		protected virtual void EnableController(bool enable)
		{
			if (boxCollider != null)
				boxCollider.enabled = enable;
			// A kinematic body is not moved by physics, so a dead player does not fall.
			if (rigidBody != null)
				rigidBody.isKinematic = !enable;
		}

		protected void UpdateCollisions()
		{
			if (boxCollider != null)
			{
				float colliderCenterX = boxCollider.bounds.center.x;
				float colliderCenterY = boxCollider.bounds.center.y;

				float colliderMaxY = boxCollider.bounds.max.y;
				float colliderMinY = boxCollider.bounds.min.y;

				float colliderMinX = boxCollider.bounds.min.x;
				float colliderMaxX = boxCollider.bounds.max.x;

				// Each probe spans 80% of its face, keeping it clear of the neighbouring sides.
				float colliderWidth = boxCollider.bounds.size.x * 4 / 5;
				float colliderHeight = boxCollider.bounds.size.y * 4 / 5;

				// Each probe is 0.002 thick and centred 0.001 past its face, so it reaches outward
				// from that face; layer mask 1 tests only layer 0. For a 1 by 2 collider the top
				// probe is 0.8 wide.
				collidingUp = Physics2D.OverlapBox(new Vector2(colliderCenterX, colliderMaxY + collideBoxOffset), new Vector2(colliderWidth, collideBoxHalfSize * 2), 0, 1) != null;
				collidingDown = Physics2D.OverlapBox(new Vector2(colliderCenterX, colliderMinY - collideBoxOffset), new Vector2(colliderWidth, collideBoxHalfSize * 2), 0, 1) != null;
				collidingLeft = Physics2D.OverlapBox(new Vector2(colliderMinX - collideBoxOffset, colliderCenterY), new Vector2(collideBoxHalfSize * 2, colliderHeight), 0, 1) != null;
				collidingRight = Physics2D.OverlapBox(new Vector2(colliderMaxX + collideBoxOffset, colliderCenterY), new Vector2(collideBoxHalfSize * 2, colliderHeight), 0, 1) != null;
			}
			else
			{
				// With no collider every side reports free.
				collidingLeft = false;
				collidingRight = false;
				collidingUp = false;
				collidingDown = false;
			}
		}

		protected virtual void ManageInput()
		{}

		protected virtual void UpdateVelocity()
		{}

		protected virtual void ListenToWakeInput()
		{
			// This is reached only while not playing and while the listener allows input.
			if(Input.GetKey(KeyCode.Space))
			{
				StartPlaying();
			}
		}
	}
}
