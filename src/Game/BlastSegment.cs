using UnityEngine;
using Base;

namespace Game
{
	public class BlastSegment : BaseMonoBehaviour2D
	{
		public ParticleSystem pSystem;

		[HideInInspector]
		public Blast blast;
		[HideInInspector]
		public float energy;
		[HideInInspector]
		public Vector2 direction;
		[HideInInspector]
		public float angle;
		[HideInInspector]
		public float sizeFactor;

		protected Rigidbody2D rigidBody;
		protected BoxCollider2D boxCollider;

		private void Awake()
		{
			rigidBody = GetComponent<Rigidbody2D>();
			boxCollider = GetComponent<BoxCollider2D>();

			// Max particles
			pSystem.maxParticles = 20;
		}

		private void Start()
		{
			// Set particle rotation (I could not make it work in the particle system itself)
			ChangeRotZ( angle * Mathf.Rad2Deg - 90, false );	
	
			// Make it cover the right area
			ChangeScaleX( sizeFactor / boxCollider.size.x, false );	
		}

		void Update () 
		{
			// Energy falls linearly over time; at zero or below the segment is destroyed.
			energy -= UnityEngine.Time.deltaTime * LevelConfig.blast_energyDecay;

			// Increase particle amt
			pSystem.maxParticles += Mathf.RoundToInt(UnityEngine.Time.deltaTime * 500);

			// Still has energy?
			if( energy > 0 )
			{
				// Get position
				Vector2 pos = new Vector2( transform.position.x, transform.position.y );
				Vector2 diff = new Vector2();
				
				// Get diff of pos
				diff.x = UnityEngine.Time.deltaTime * direction.x * LevelConfig.blast_blastSpeed;
				diff.y = UnityEngine.Time.deltaTime * direction.y * LevelConfig.blast_blastSpeed;

				// Change position of the segment and scale of it
				ChangePosXY( pos.x + diff.x, pos.y + diff.y, false );
				ChangeScaleX( Vector2.Distance( blast.transform.position, transform.position ) * sizeFactor / boxCollider.size.x, false );

				// Fire boxcast checking for objects I may not have collided with; the bounds are
				// already in world axes, so the box is cast unrotated
				var hits = Physics2D.BoxCastAll(pos, new Vector2( boxCollider.bounds.size.x, boxCollider.bounds.size.y) 
				                                , 0, direction, diff.magnitude);

				foreach(RaycastHit2D s in hits)
				{
					CheckCollision( s.collider.gameObject );
				}
			}
			else
			{
				Destroy(gameObject);
			}
			
		}

		// Receives blast from objects that caused it
		public void ReceiveBlast(float otherEnergy)
		{
			energy -= otherEnergy;
		}

		// Check collision with object
		public void CheckCollision( GameObject g )
		{
			// affected is shared by every segment of one blast, so each object is hit at most once
			// per blast.
			if( !blast.affected.Contains(g) )
			{
				// Blasts weaken each other on contact
				if(g.tag == "Blast")
				{
					BlastSegment other = g.GetComponent<BlastSegment>();

					// Only if it is not my own
					if(other.blast != blast)
						other.ReceiveBlast( this.energy );

					blast.affected.Add(g);
				}
				else if(g.tag == "Player")
				{
					LevelPlayer player = g.GetComponent<LevelPlayer>();

					// Only affect them if its not me or the one that caused the blast
					if(player != blast.player)
						player.ReceiveBlast( this.energy, blast.direction, blast.player );

					blast.affected.Add(g);
				}
				else if(g.tag == "Bomb")
				{
					Bomb b = g.GetComponent<Bomb>();

					b.ReceiveBlast( this.energy, blast.direction );
					// Ownership moves to the blaster, so the bomb is credited to them and they get
					// the arming delay on it.
					b.player = blast.player;
					blast.affected.Add(g);
				}
				else if(g.tag == "Flag")
				{
					Flag f = g.GetComponent<Flag>();
					
					f.ReceiveBlast( this.energy, blast.direction );
					blast.affected.Add(g);
				}
				// Blast will destroy itself if it collides with the world
				else if( g.layer == LayerMask.NameToLayer("Default") )
				{
					// Only this segment is destroyed; the rest of the blast continues.
					Destroy( gameObject );
				}
			}
		}

		void OnTriggerEnter2D(Collider2D coll) 
		{
			CheckCollision( coll.gameObject );
		}

	}
}
