/*
 * Spawns a fan of segments spread evenly over a fixed total angle centred on the aim direction,
 * gives each one this blast's energy and owner, and destroys the blast once every segment is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class Blast : BaseMonoBehaviour2D 
	{
		public GameObject[] blastSegmentPrefab;

		[HideInInspector]
		public Vector2 direction;
		[HideInInspector]
		public float energy;

		[HideInInspector]
		public LevelPlayer player;

		/// <summary>
		/// Shared by all segments of this blast, so each object is struck at most once per blast
		/// even when several segments touch it.
		/// </summary>
		[HideInInspector]
		public List<GameObject> affected = new List<GameObject> { };
		[HideInInspector]
		public List<BlastSegment> segments = new List<BlastSegment>{ };

		/// <summary>
		/// Example with a total angle of 90 degrees and 3 segments: the segments span -45 to -15,
		/// -15 to 15 and 15 to 45 degrees around the aim, and sizeFactor is the chord 2·sin(15°),
		/// about 0.52.
		/// </summary>
		void Start () 
		{
			// Start angle
			float angle = Mathf.Atan2(direction.y, direction.x);

			// Calculate start angle
			float ang = angle - LevelConfig.blast_totalAngle * Mathf.Deg2Rad / 2;

			// Calculate diff angle
			float angDiff = LevelConfig.blast_totalAngle * Mathf.Deg2Rad / LevelConfig.blast_segmentNum;

			// Calc size
			float sizeFactor = Vector2.Distance( new Vector2( Mathf.Cos(angDiff), Mathf.Sin(angDiff)), new Vector2( Mathf.Cos(0), Mathf.Sin(0) ) );

			// Fire each segment    
			for( int i = 0; i < LevelConfig.blast_segmentNum; i++)
			{
				// Angle start and end
				float angleStart = ang + angDiff * i;
				float angleEnd = ang + angDiff * (i + 1);	

				// Angle center
				float angleCenter = ( angleStart + angleEnd) / 2;

				// Create segment
				BlastSegment segment = Instantiate( blastSegmentPrefab[ player.playerNum - 1 ] ).GetComponent<BlastSegment>();

				// Set segment values
				segment.SetCenter( GetCenter() );
				segment.blast = this;
				segment.angle = angleCenter;
				segment.sizeFactor = sizeFactor;
				segment.energy = energy;
				segment.direction = new Vector2( Mathf.Cos(angleCenter), Mathf.Sin(angleCenter) ).normalized;

				// Add
				segments.Add(segment);
				segment.transform.parent = transform;
			}  
		}

		/// <summary>
		/// Destroyed Unity objects compare equal to null, so the blast lives while any segment
		/// survives.
		/// </summary>
		private void Update()
		{
			bool alive = false;
			foreach(BlastSegment b in segments)
			{
				if(b != null)
					alive = true;
			}

			if( !alive )
			{
				Destroy( gameObject );
			}
		}
	}
}	
