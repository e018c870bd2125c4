using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	/// <summary>
	/// A narrow cone in front of its player that pulls other players, bombs and loose flags toward
	/// it while its object is active.
	/// </summary>
	public class Vacuum : BaseMonoBehaviour2D 
	{
		public GameObject[] particlesPrefab = new GameObject[LevelConfig.level_playersMax];

		[HideInInspector]
		public LevelPlayer player;
		[HideInInspector]
		public int playerNum;
		[HideInInspector]
		public Vector2 direction;

		protected List<ParticleSystem> particleSystems = new List<ParticleSystem>();

		void Update () 
		{
			// Each object is pulled at most once a frame, however many rays hit it.
			List<GameObject> pulled = new List<GameObject>();

			for( int i = 0; i < LevelConfig.vacuum_segments; i++)
			{
				float angle = SegmentAngle(i) * Mathf.Deg2Rad;
				Vector2 rayDirection = new Vector2( Mathf.Cos(angle), Mathf.Sin(angle) );

				// Thin box cast along the ray, as the blast segments cast
				var hits = Physics2D.BoxCastAll(GetCenter(), new Vector2( 0.05f, 0.05f ), 0, rayDirection, LevelConfig.vacuum_lenght);

				foreach(RaycastHit2D hit in hits)
				{
					GameObject g = hit.collider.gameObject;
					if( !pulled.Contains(g) )
					{
						pulled.Add(g);
						Pull(g);
					}
				}
			}
		}

		// Angle of a segment's centre in degrees: the segments share vacuum_totalAngle around the
		// direction
		float SegmentAngle( int i )
		{
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			float angDiff = LevelConfig.vacuum_totalAngle / LevelConfig.vacuum_segments;
			return angle - LevelConfig.vacuum_totalAngle / 2 + angDiff * (i + 0.5f);
		}

		// Pulls an object toward the vacuum through its own ReceiveBlast
		void Pull( GameObject g )
		{
			float energy = LevelConfig.vacuum_powerFactor * Time.deltaTime;
			Vector2 dir = (GetCenter() - g.GetCenter2D()).normalized;

			if(g.tag == "Player")
			{
				LevelPlayer other = g.GetComponent<LevelPlayer>();

				// Never its own player, and only players in the game
				if(other != player && other.playing && !other.dead)
					other.ReceiveBlast( energy, dir, player );
			}
			else if(g.tag == "Bomb")
			{
				g.GetComponent<Bomb>().ReceiveBlast( energy, dir );
			}
			else if(g.tag == "Flag")
			{
				g.GetComponent<Flag>().ReceiveBlast( energy, dir );
			}
		}

		// One particle system per segment, as children of the vacuum
		public void CreateParticleSystems()
		{
			for( int i = 0; i < LevelConfig.vacuum_segments; i++)
			{
				GameObject go = Instantiate( particlesPrefab[ playerNum - 1 ] );
				go.transform.parent = transform;
				go.transform.position = transform.position;
				particleSystems.Add( go.GetComponent<ParticleSystem>() );
			}
		}

		// Turns each particle system along its segment of the cone and starts it
		public void ResizeParticleSystems()
		{
			for( int i = 0; i < particleSystems.Count; i++)
			{
				particleSystems[i].transform.localEulerAngles = new Vector3( 0, 0, SegmentAngle(i) - Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg );
				particleSystems[i].Play();
			}
		}

		public void StopParticleSystems()
		{
			foreach( ParticleSystem p in particleSystems )
			{
				p.Stop();
			}
		}
	}
}
