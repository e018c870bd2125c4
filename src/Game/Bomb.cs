/*
 * A thrown projectile that kills a living, playing player it collides with, is pushed by blasts,
 * and destroys itself once its lifetime reaches the configured full life.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class Bomb : BaseMonoBehaviour2D 
	{
		protected float lifeTime;
		protected Rigidbody2D rigidBody;
		[HideInInspector]
		public LevelPlayer player; 
		protected List<GameObject> affected = new List<GameObject>();
		public GameObject[] bombParticlesPrefab = new GameObject[LevelConfig.level_playersMax];
		protected float fullLife = LevelConfig.bomb_fullLife;
		protected float triggerTime = LevelConfig.bomb_triggerTime;

		void Awake()
		{
			rigidBody = GetComponent<Rigidbody2D>();
			rigidBody.gravityScale = LevelConfig.bomb_gravityFactor;
		}

		void Start()
		{

		}

		void Update()
		{
			lifeTime += Time.deltaTime;

			// Check death
			if(lifeTime >= fullLife)
			{
				Destroy(gameObject);
			}
		}

		void OnCollisionEnter2D( Collision2D coll ) 
		{
			if(coll.gameObject.tag == "Player")
			{
				LevelPlayer p = coll.gameObject.GetComponent<LevelPlayer>();
				// The bomb's player is spared until lifeTime reaches triggerTime, while any other
				// player is hit at once.
				if( p.playing && !p.dead )
				{
					// Havent cause a hit yet or wait 
					if(p != player || lifeTime >= triggerTime)
					{
						// Hit
						p.blastSender = player;
						// blastSender is set first so the death is credited to the bomb's player,
						// whom a blast segment replaces with the blast's owner whenever it pushes
						// the bomb.
						p.Die();

						// Destroy
						Destroy(gameObject);
					}
				}
			}
		}

		// Receive mega blast
		public void ReceiveBlast(float energy, Vector2 dir)
		{
			// Each axis adds energy·dir·bomb_blastFactor to its velocity and is clamped on its
			// own, e.g. vx 2 + 10·1·0.5 = 7 becomes 5 when the maximum is 5.
			Vector2 impulse = new Vector2();

			// Increase velocity by blast
			impulse.x = Mathf.Clamp( rigidBody.velocity.x + energy * dir.x * LevelConfig.bomb_blastFactor, -LevelConfig.bomb_maxVel, LevelConfig.bomb_maxVel);
			impulse.y = Mathf.Clamp( rigidBody.velocity.y + energy * dir.y * LevelConfig.bomb_blastFactor, -LevelConfig.bomb_maxVel, LevelConfig.bomb_maxVel);

			rigidBody.velocity = impulse;
			
		}

		// Re-initializes particle system - to be used in pool management
		public void RestartParticleSystem()
		{
			// Stop, Clear and Play on each child system restart it with no leftover particles.
			foreach( ParticleSystem p in GetComponentsInChildren<ParticleSystem>() )
			{
				p.Stop();
				p.Clear();
				p.Play();
			}
		}
	}
}
