/*
 * Tiles whose sprite isn't "emptyTile" take the level's tile sprite, snap to a 0.16 grid (x 0.25
 * becomes 0.32), and lose their box collider; others are destroyed.
 */
using Base;
using UnityEngine;

namespace Game
{
    public class Tile : BaseMonoBehaviour2D
    {
        void Awake()
        {
            if (GetComponent<SpriteRenderer>().sprite.name != "emptyTile")
            {
                GetComponent<SpriteRenderer>().sprite = LevelLogic.instance.LevelTile;
                ChangePosXY(Mathf.RoundToInt(transform.position.x / 0.16f) * 0.16f, Mathf.RoundToInt(transform.position.y / 0.16f) * 0.16f);
                Destroy(GetComponent<BoxCollider2D>());
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
