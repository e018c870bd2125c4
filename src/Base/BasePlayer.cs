/*
 * Runs a 3D player's life cycle: it stays inert until wake input starts play, then alternates
 * between alive and dead, reviving after a cooldown while lives remain. Update runs the timers and
 * input, while FixedUpdate refreshes six directional contact flags from thin probe boxes before
 * calling the velocity hook. EnableController switches colliders and physics on and off with each
 * state change. ManageInput and UpdateVelocity are empty hooks for subclasses, which can read the
 * contact flags and the health, energy and lives fields.
 */
using UnityEngine;

namespace Base
{
	public class BasePlayer : BaseMonoBehaviour
	{
		public int playerNum;
		
		[HideInInspector]
		public int lives = 1000;
		[HideInInspector]
		public bool playing;
		[HideInInspector]
		public bool dead = true;
		[HideInInspector]
		public Vector3 startPos = Vector3.zero;
		[HideInInspector]
		public float health = 100;
		[HideInInspector]
		public float maxHealth = 100;
		[HideInInspector]
		public float energy = 100;
		[HideInInspector]
		public float maxEnergy = 100;
		/// <summary>
		/// Seconds between a death and the first Revive attempt.
		/// </summary>
		protected float deadCooldown = 1f;
		protected float currentDeadCooldown;

		[HideInInspector]
		public bool invulnerable;
		/// <summary>
		/// Length of the invulnerability granted on revive; at its default of 0 the flag clears on
		/// the first Update after reviving.
		/// </summary>
		protected float invulnerableCooldown;
		protected float currentInvulnerableCooldown;
		
		[HideInInspector]
		public int score;

		//Auxiliar colliders
		protected CapsuleCollider capsuleCollider;
		protected MeshRenderer meshRenderer;
		protected BoxCollider boxCollider;
		protected Rigidbody rigidBody;

		//Collision stuff
		protected bool collidingUp;
		protected bool collidingDown;
		protected bool collidingRight;
		protected bool collidingLeft;
		protected bool collidingFront;
		protected bool collidingBack;
		/// <summary>
		/// Each contact probe starts at a collider face and reaches 0.002 outward, because its
		/// centre sits 0.001 beyond the face and its half-thickness is 0.001.
		/// </summary>
		protected float collideBoxHalfSize = 0.001f;
		protected float collideBoxOffset = 0.001f;

		protected BaseInputListener inputListener;

		/// <summary>
		/// Adds an input listener if none exists, and keeps the player hidden with physics disabled
		/// until Revive.
		/// </summary>
		protected virtual void Awake()
		{
			inputListener = GetComponent<BaseInputListener>();
			if(inputListener == null)
				inputListener = gameObject.AddComponent<BaseInputListener>();
			meshRenderer = GetComponent<MeshRenderer>();

			// Only x and y are taken, so z becomes 0 and every revive places the player on that
			// plane.
			startPos = new Vector2(transform.position.x, transform.position.y);

			if(meshRenderer != null)
				meshRenderer.enabled = false;
			
			rigidBody = gameObject.GetComponent<Rigidbody>();
			capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
			boxCollider = gameObject.GetComponent<BoxCollider>();
			
			EnableController(false);
		}

		/// <summary>
		/// While dead, the countdown runs to zero and Revive is then tried each frame, with no
		/// effect once lives are gone. While alive, invulnerability counts down at half alpha, and
		/// input is still handled in the frame it ends. Before play starts only wake input is
		/// checked.
		/// </summary>
		protected virtual void Update()
		{
			if(playing)
			{
				if(dead)
				{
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

		/// <summary>
		/// Contacts are refreshed before the velocity hook so it acts on this physics step's flags.
		/// </summary>
		protected virtual void FixedUpdate()
		{
			if(playing && !dead)
			{
				UpdateCollisions();
				UpdateVelocity();
			}
		}

		public virtual void StartPlaying()
		{
			if(!playing)
			{
				playing = true;
				Revive();
			}
		}

		/// <summary>
		/// With lives left, restores full health and energy, turns physics back on, grants
		/// invulnerability, shows the mesh and returns to startPos; otherwise nothing changes.
		/// </summary>
		public virtual void Revive()
		{
			if(lives > 0)
			{
				EnableController(true);
	
				dead = false;
				invulnerable = true;
				energy = maxEnergy;
				health = maxHealth;
				currentInvulnerableCooldown = invulnerableCooldown;
				if(meshRenderer != null)
					meshRenderer.enabled = true;
	
				ChangePos(startPos.x, startPos.y, startPos.z);
			}
		}
		
		/// <summary>
		/// Health is clamped to 0 before Die is called, and Die's own checks decide whether the
		/// death takes effect.
		/// </summary>
		public virtual void TakeDamage(float damage)
		{
			health -= damage;
			if(health <= 0)
			{
				health = 0;
				Die ();
			}
		}

		/// <summary>
		/// Ignored before play, while dead, or while invulnerable, so damage in the spawn grace
		/// period never costs a life. Otherwise it turns physics off, hides the mesh, takes a life
		/// and starts the revive countdown.
		/// </summary>
		public virtual void Die()
		{
			if(playing && !dead && !invulnerable)
			{
				EnableController(false);
				
				dead = true;
				health = 0;
				energy = 0;
				lives--;
				invulnerable = false;
				if(meshRenderer != null)
					meshRenderer.enabled = false;
				
				currentDeadCooldown = deadCooldown;
			}
		}

		/// <summary>
		/// Inactive or dead players get disabled colliders and a kinematic body so gravity and
		/// contacts stop acting on them; missing components are skipped.
		/// </summary>
		protected virtual void EnableController(bool enable)
		{
			if(enable)
			{
				if (capsuleCollider != null)
					capsuleCollider.enabled = true;
				if (boxCollider != null)
					boxCollider.enabled = true;
				if (rigidBody != null)
					rigidBody.isKinematic = false;
			}
			else
			{
				if (capsuleCollider != null)
					capsuleCollider.enabled = false;
				if (boxCollider != null)
					boxCollider.enabled = false;
				if (rigidBody != null)
					rigidBody.isKinematic = true;
			}
		}

		/// <summary>
		/// Tests six thin boxes just outside the collider's world bounds, one per face, with layer
		/// mask 1 so only layer 0 counts. The other half-extents are 40% of the size, so each probe
		/// covers the middle 80% of its face; bounds 1 by 2 by 1 give a down probe 0.8 by 0.002 by
		/// 0.8 centred 0.001 below the bottom. A box collider is used before a capsule, and with
		/// neither every flag is cleared.
		/// </summary>
		protected void UpdateCollisions()
		{
			//Check BoxCollider
			if (boxCollider != null)
			{
				float colliderCenterX = boxCollider.bounds.center.x;
				float colliderCenterY = boxCollider.bounds.center.y;
				float colliderCenterZ = boxCollider.bounds.center.z;

				float colliderMaxY = boxCollider.bounds.max.y;
				float colliderMinY = boxCollider.bounds.min.y;

				float colliderMinX = boxCollider.bounds.min.x;
				float colliderMaxX = boxCollider.bounds.max.x;

				float colliderMinZ = boxCollider.bounds.min.z;
				float colliderMaxZ = boxCollider.bounds.max.z;

				float colliderWidth = boxCollider.bounds.size.x * 4 / 10;
				float colliderHeight = boxCollider.bounds.size.y * 4 / 10;
				float colliderDepth = boxCollider.bounds.size.z * 4 / 10;

				collidingUp = Physics.CheckBox(new Vector3(colliderCenterX, colliderMaxY + collideBoxOffset, colliderCenterZ), new Vector3(colliderWidth, collideBoxHalfSize, colliderDepth), Quaternion.identity, 1);
				collidingDown = Physics.CheckBox(new Vector3(colliderCenterX, colliderMinY - collideBoxOffset, colliderCenterZ), new Vector3(colliderWidth, collideBoxHalfSize, colliderDepth), Quaternion.identity, 1);
				collidingLeft = Physics.CheckBox(new Vector3(colliderMinX - collideBoxOffset, colliderCenterY, colliderCenterZ), new Vector3(collideBoxHalfSize, colliderHeight, colliderDepth), Quaternion.identity, 1);
				collidingRight = Physics.CheckBox(new Vector3(colliderMaxX + collideBoxOffset, colliderCenterY, colliderCenterZ), new Vector3(collideBoxHalfSize, colliderHeight, colliderDepth), Quaternion.identity, 1);

				collidingFront = Physics.CheckBox(new Vector3(colliderCenterX, colliderCenterY, colliderMinZ - collideBoxOffset), new Vector3(colliderWidth, colliderHeight, collideBoxHalfSize), Quaternion.identity, 1);
				collidingBack = Physics.CheckBox(new Vector3(colliderCenterX, colliderCenterY, colliderMaxZ + collideBoxOffset), new Vector3(colliderWidth, colliderHeight, collideBoxHalfSize), Quaternion.identity, 1);
			}
			//Check Capsule
			else if (capsuleCollider != null)
			{
				float colliderCenterX = capsuleCollider.bounds.center.x;
				float colliderCenterY = capsuleCollider.bounds.center.y;
				float colliderCenterZ = capsuleCollider.bounds.center.z;
				
				float colliderMaxY = capsuleCollider.bounds.max.y;
				float colliderMinY = capsuleCollider.bounds.min.y;
				
				float colliderMinX = capsuleCollider.bounds.min.x;
				float colliderMaxX = capsuleCollider.bounds.max.x;
				
				float colliderMinZ = capsuleCollider.bounds.min.z;
				float colliderMaxZ = capsuleCollider.bounds.max.z;
				
				float colliderWidth = capsuleCollider.bounds.size.x * 4 / 10;
				float colliderHeight = capsuleCollider.bounds.size.y * 4 / 10;
				float colliderDepth = capsuleCollider.bounds.size.z * 4 / 10;
				
				collidingUp = Physics.CheckBox(new Vector3(colliderCenterX, colliderMaxY + collideBoxOffset, colliderCenterZ), new Vector3(colliderWidth, collideBoxHalfSize, colliderDepth), Quaternion.identity, 1);
				collidingDown = Physics.CheckBox(new Vector3(colliderCenterX, colliderMinY - collideBoxOffset, colliderCenterZ), new Vector3(colliderWidth, collideBoxHalfSize, colliderDepth), Quaternion.identity, 1);
				collidingLeft = Physics.CheckBox(new Vector3(colliderMinX - collideBoxOffset, colliderCenterY, colliderCenterZ), new Vector3(collideBoxHalfSize, colliderHeight, colliderDepth), Quaternion.identity, 1);
				collidingRight = Physics.CheckBox(new Vector3(colliderMaxX + collideBoxOffset, colliderCenterY, colliderCenterZ), new Vector3(collideBoxHalfSize, colliderHeight, colliderDepth), Quaternion.identity, 1);
				
				collidingFront = Physics.CheckBox(new Vector3(colliderCenterX, colliderCenterY, colliderMinZ - collideBoxOffset), new Vector3(colliderWidth, colliderHeight, collideBoxHalfSize), Quaternion.identity, 1);
				collidingBack = Physics.CheckBox(new Vector3(colliderCenterX, colliderCenterY, colliderMaxZ + collideBoxOffset), new Vector3(colliderWidth, colliderHeight, collideBoxHalfSize), Quaternion.identity, 1);
			}
			else
			{
				collidingLeft = false;
				collidingRight = false;
				collidingUp = false;
				collidingDown = false;
				collidingFront = false;
				collidingBack = false;
			}
		}

		protected virtual void ManageInput()
		{}

		protected virtual void UpdateVelocity()
		{}

		/// <summary>
		/// Default wake input starts play while Space is held; subclasses can override it.
		/// </summary>
		protected virtual void ListenToWakeInput()
		{
			if(Input.GetKey(KeyCode.Space))
			{
				StartPlaying();
			}
		}

		/// <summary>
		/// Draws the contact probes when the object is selected in the editor: a red cube of the
		/// collider's size around the transform position, then green slabs at 4/5 of the full size,
		/// matching the 40% half-extents in UpdateCollisions. Unlike UpdateCollisions, it draws
		/// probes for both collider types when both exist.
		/// </summary>
		protected virtual void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.red; 
			var box = GetComponent<BoxCollider>();
			if (box != null)
			{
				float centerX = box.bounds.center.x;
				float centerY = box.bounds.center.y;
				float centerZ = box.bounds.center.z;
				
				float maxY = box.bounds.max.y;
				float minY = box.bounds.min.y;
				
				float maxX = box.bounds.max.x;
				float minX = box.bounds.min.x;
				
				float minZ = box.bounds.min.z;
				float maxZ = box.bounds.max.z;

				float width = box.bounds.size.x * 4 / 5;
				float height = box.bounds.size.y * 4 / 5;
				float depth = box.bounds.size.z * 4 / 5;
				
				Gizmos.DrawWireCube (transform.position, new Vector3(box.bounds.size.x, box.bounds.size.y, box.bounds.size.z));
				Gizmos.color = Color.green; 
				Gizmos.DrawWireCube (new Vector3(centerX, maxY + collideBoxOffset, centerZ), new Vector3(width, collideBoxHalfSize * 2, depth));
				Gizmos.DrawWireCube (new Vector3(centerX, minY - collideBoxOffset, centerZ), new Vector3(width, collideBoxHalfSize * 2, depth));
				Gizmos.DrawWireCube (new Vector3(maxX + collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, height, depth));
				Gizmos.DrawWireCube (new Vector3(minX - collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, height, depth));
				Gizmos.DrawWireCube (new Vector3(centerX, centerY, minZ - collideBoxOffset), new Vector3(width, height, collideBoxHalfSize * 2));
				Gizmos.DrawWireCube (new Vector3(centerX, centerY, maxZ + collideBoxOffset), new Vector3(width, height, collideBoxHalfSize * 2));
			}
			var cap = GetComponent<CapsuleCollider>();
			if (cap != null)
			{
				float centerX = cap.bounds.center.x;
				float centerY = cap.bounds.center.y;
				float centerZ = cap.bounds.center.z;
				
				float maxY = cap.bounds.max.y;
				float minY = cap.bounds.min.y;
				
				float maxX = cap.bounds.max.x;
				float minX = cap.bounds.min.x;
				
				float minZ = cap.bounds.min.z;
				float maxZ = cap.bounds.max.z;
				
				float width = cap.bounds.size.x * 4 / 5;
				float height = cap.bounds.size.y * 4 / 5;
				float depth = cap.bounds.size.z * 4 / 5;
				
				Gizmos.DrawWireCube (transform.position, new Vector3(cap.bounds.size.x, cap.bounds.size.y, cap.bounds.size.z));
				Gizmos.color = Color.green; 
				Gizmos.DrawWireCube (new Vector3(centerX, maxY + collideBoxOffset, centerZ), new Vector3(width, collideBoxHalfSize * 2, depth));
				Gizmos.DrawWireCube (new Vector3(centerX, minY - collideBoxOffset, centerZ), new Vector3(width, collideBoxHalfSize * 2, depth));
				Gizmos.DrawWireCube (new Vector3(maxX + collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, height, depth));
				Gizmos.DrawWireCube (new Vector3(minX - collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, height, depth));
				Gizmos.DrawWireCube (new Vector3(centerX, centerY, minZ - collideBoxOffset), new Vector3(width, height, collideBoxHalfSize * 2));
				Gizmos.DrawWireCube (new Vector3(centerX, centerY, maxZ + collideBoxOffset), new Vector3(width, height, collideBoxHalfSize * 2));
			}
		}
	}
}
