using UnityEngine;
using Base;

namespace Game
{
	public class ColliderTile : BaseMonoBehaviour2D 
	{
		void Awake()
		{
			BoxCollider2D collider = GetComponent<BoxCollider2D>();

			// Offset of collider - 0.16 is half of 1/3 of a unit - my world allows each unit to be divided in 3 parts
			collider.offset = new Vector2( Mathf.RoundToInt(collider.offset.x / .16f) * .16f, Mathf.RoundToInt(collider.offset.y / .16f) * .16f );
			collider.size = new Vector2( Mathf.RoundToInt(collider.size.x / .32f) * .32f, Mathf.RoundToInt(collider.size.y / .32f) * .32f );
		}
	}
}
