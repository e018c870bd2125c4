/*
 * Teleports objects between a pair of linked portals. When a player, bomb, blast segment or loose
 * flag enters this trigger, the object is moved just past the side of the linked portal given by
 * that portal's direction, with an effect and sound at each end. Blasts aren't moved: a new blast
 * is spawned at the far portal, and both portals are recorded as already affected.
 */
using Base;
using UnityEngine;

namespace Game
{
    public class Portal : BaseMonoBehaviour2D
    {
        public enum PortalDirection
        {
            Left,
            Right
        }

        public AudioClip teleportSound;

        public GameObject teleportEffect;
        public PortalDirection direction;
        public GameObject otherPortal;

        [HideInInspector]
        public Portal otherPortalData;
        [HideInInspector]
        public BoxCollider2D collider2d;

        void Awake()
        {
            collider2d = GetComponent<BoxCollider2D>();
        }

        void Start()
        {
            if(otherPortal != null)
            {
                otherPortalData = otherPortal.GetComponent<Portal>();
            }
        }

        /// <summary>
        /// The z component encodes the exit side: -1 for a Left exit and 1 for a Right exit.
        /// OnTriggerEnter2D reads only z. For a Right exit, x is moved by the linked portal's
        /// width.
        /// </summary>
        public Vector3 GetDestination()
        {
            Vector3 destination = new Vector3();

            if (otherPortalData.direction == PortalDirection.Left)
            {
                destination.x = otherPortal.transform.position.x;
                destination.y = otherPortal.transform.position.y;
                destination.z = -1;
            }
            else if (otherPortalData.direction == PortalDirection.Right)
            {
                destination.x = otherPortal.transform.position.x + otherPortalData.GetSize().x;
                destination.y = otherPortal.transform.position.y;
                destination.z = 1;
            }

            return destination;
        }

        void OnTriggerEnter2D(Collider2D other) {
            // This is evaluated before the tag checks, so otherPortal must be assigned for every
            // portal that has a trigger.
            Vector3 destination = GetDestination();

            if (other.tag == "Player")
            {
                LevelPlayer player = other.GetComponent<LevelPlayer>();

                if(player.playing && !player.dead)
                {
                    GameObject teleport = Instantiate(teleportEffect);
                    teleport.ChangePosXY(player.GetCenter());

                    // A Left exit places the player's right edge 0.01 left of the linked portal,
                    // and a Right exit places its left edge 0.01 right of it, so the player ends
                    // up outside the linked box.
                    if (destination.z == -1)
                    {
                        player.SetRight(otherPortalData.GetLeft() - 0.01f);
                    }
                    else
                    {
                        player.SetLeft(otherPortalData.GetRight() + 0.01f);
                    }

                    // Players are centred vertically on the linked portal, while bombs and flags
                    // keep their height offset relative to the portal.
                    player.SetCenterY(otherPortalData.GetCenterY());

                    BaseSingleton<SoundManager>.instance.PlaySound(gameObject, teleportSound, 0.8f);

                    teleport = Instantiate(teleportEffect);
                    teleport.ChangePosXY(player.GetCenter());
                }
            }
            else if (other.tag == "Bomb")
            {
                Bomb bomb = other.GetComponent<Bomb>();
                // The bomb keeps its vertical offset from this portal at the other end and lands
                // 0.15 beyond the linked portal's edge.
                float diffY = other.transform.position.y - transform.position.y;

                GameObject teleport = Instantiate(teleportEffect);
                teleport.ChangePosXY(bomb.GetCenter());

                if (destination.z == -1)
                {
                    bomb.ChangePosX(otherPortalData.GetLeft() - 0.15f);
                }
                else
                {
                    bomb.ChangePosX(otherPortalData.GetRight() + 0.15f);
                }

                bomb.ChangePosY(otherPortal.transform.position.y + diffY);
                bomb.RestartParticleSystem();

                teleport = Instantiate(teleportEffect);
                teleport.ChangePosXY(bomb.GetCenter());

                BaseSingleton<SoundManager>.instance.PlaySound(gameObject, teleportSound, 0.8f);
            }
            else if (other.tag == "Blast")
            {
                BlastSegment segment = other.gameObject.GetComponent<BlastSegment>();

                // Adding both portals to the blast's affected collection means each blast passes
                // through this pair only once. The new blast is given the same collection, so it
                // isn't sent back.
                if (!segment.blast.affected.Contains(gameObject))
                {
                    segment.blast.affected.Add(gameObject);
                    segment.blast.affected.Add(otherPortal);

                    Blast go = Instantiate(segment.blast.player.blastPrefab).GetComponent<Blast>();
                    GameObject teleport = Instantiate(teleportEffect);
                    GameObject teleport2 = Instantiate(teleportEffect);
                    
                    go.affected = segment.blast.affected;
                    
                    if (destination.z == -1)
                    {
                        teleport.ChangePosX(GetRight());
                        teleport2.ChangePosX(otherPortalData.GetLeft());
                        go.ChangePosXY(otherPortalData.GetLeft() - 0.01f, otherPortalData.GetCenterY());
                    }
                    else
                    {
                        teleport.ChangePosX(GetLeft());
                        teleport2.ChangePosX(otherPortalData.GetRight());
                        go.ChangePosXY(otherPortalData.GetRight() + 0.01f, otherPortalData.GetCenterY());
                    
                    }

                    teleport.ChangePosY(GetCenterY());
                    teleport2.ChangePosY(otherPortal.GetCenterY());

                    // The new blast travels horizontally in the exit direction, (-1, 0) or (1, 0),
                    // with the energy of the segment that entered.
                    go.direction = new Vector2(destination.z, 0);
                    go.energy = segment.energy;
                    go.player = segment.blast.player;

                    BaseSingleton<SoundManager>.instance.PlaySound(gameObject, teleportSound, 0.8f);
                }
            }
            else if (other.tag == "Flag")
            {
                Flag flag = other.GetComponent<Flag>();

                // A flag is teleported only while no player carries it and its rigidbody isn't
                // kinematic.
                if (flag.player == null && !flag.rb.isKinematic)
                {
                    GameObject teleport = Instantiate(teleportEffect);
                    teleport.ChangePosXY(flag.GetCenter());

                    float diffY = other.transform.position.y - transform.position.y;

                    if (destination.z == -1)
                    {
                        flag.SetRight(otherPortalData.GetLeft() - 0.01f);
                    }
                    else
                    {
                        flag.SetLeft(otherPortalData.GetRight() + 0.01f);
                    }

                    flag.SetCenterY(otherPortal.transform.position.y + diffY);

                    teleport = Instantiate(teleportEffect);
                    teleport.ChangePosXY(flag.GetCenter());

                    BaseSingleton<SoundManager>.instance.PlaySound(gameObject, teleportSound, 0.8f);
                }
            }
        }
    }
}
