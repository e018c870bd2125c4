/*
 * Drives one player character in a level. It sets up visuals for its slot and its own vacuum
 * object, reads that player's gamepad or keyboard, and moves the body with clamped, traction-based
 * velocity. The input handlers only set aiming and prepare flags. Update then drains or regains
 * energy, fires a shot or bomb flagged by a button release, runs the vacuum, and kills the player
 * once it leaves the camera bounds plus margins. A received blast records its sender for a limited
 * wounded time, and in Deathmatch a death scores for that sender and can end the round.
 */
using Base;
using UnityEngine;

namespace Game
{
    public class LevelPlayer : BasePlayer2D
    {
        /// <summary>
        /// Each per-slot array here is indexed by playerNum - 1, so player 1 uses entry 0 and
        /// playerNum must run from 1 to level_playersMax.
        /// </summary>
        public RuntimeAnimatorController[] animatorController = new RuntimeAnimatorController[LevelConfig.level_playersMax];
        public GameObject energyBarPrefab;
        public GameObject bombMarkerPrefab;
        public GameObject[] jumpPrefab = new GameObject[LevelConfig.level_playersMax];
        public GameObject[] deathPrefab = new GameObject[LevelConfig.level_playersMax];
        public GameObject blastPrefab;
        public GameObject[] bombPrefab = new GameObject[LevelConfig.level_playersMax];
        public GameObject[] spawnPrefab = new GameObject[LevelConfig.level_playersMax];
        public GameObject vacuumPrefab;

        public AudioClip jumpSound;
        public AudioClip shootBlastSound;
        public AudioClip shootBombSound;
        public AudioClip fallSound;
        public AudioClip vacuumSound;
        public AudioClip deathSound;
        public AudioClip chargeSound;
        public AudioClip spawnSound;

        [HideInInspector]
        public int team;
        [HideInInspector]
        public bool movingLeft;
        [HideInInspector]
        public bool movingRight;
        [HideInInspector]
        public bool facingRight = true;
        [HideInInspector]
        public bool standing = true;
        /// <summary>
        /// The last player whose blast hit this one. Safe clears it, and DeathmatchDeath reads it
        /// to credit a kill.
        /// </summary>
        [HideInInspector]
        public LevelPlayer blastSender;

        protected LineRenderer lineRenderer;
        protected bool canDoubleJump;
        protected Vector2 aim;

        protected bool bombAming;
        protected float bombCooldown;

        /// <summary>
        /// shotAimingTime counts seconds of charge already paid for in energy. Shoot turns it back
        /// into blast energy.
        /// </summary>
        protected bool shotAiming;
        protected float shotAimingTime;
        protected float shotAimingMaxTime = LevelConfig.player_shotAimingMaxTime;

        protected bool vacuumAiming;
        protected float vacuumAimingMaxTime = LevelConfig.player_vacuumAimingMaxTime;

        /// <summary>
        /// These are set when a button is released and consumed by the next Update, which fires the
        /// action and clears the flag.
        /// </summary>
        protected bool bombPrepare;
        protected bool shotPrepare;
        /// <summary>
        /// True while any aim mode is held. It zeroes the desired run speed in UpdateVelocity and
        /// blocks movement input in ManageInput.
        /// </summary>
        protected bool stopping;
        protected float energyRegainTime = LevelConfig.player_energyRegainTime;

        protected Animator animator;
        protected Vacuum playerVacuum;

        protected BaseFillBar2D energyFillBar;
        protected GameObject bombMarker;
        protected GameObject energyBar;

        /// <summary>
        /// Seconds left before a blast's sender is forgotten; ReceiveBlast sets it.
        /// </summary>
        protected float woundedTime;

        #region COMMON
        protected override void Awake()
        {
            invulnerableCooldown = LevelConfig.player_invulnerableCooldown;
            // Even slots join team 2 and odd slots join team 1, so for example playerNum 3 gives
            // team 1.
            team = playerNum % 2 == 0 ? 2 : 1;

            lineRenderer = GetComponent<LineRenderer>();

            // Each player owns one vacuum instance, created hidden. Vacuum repositions and shows
            // it each frame, and StopVacuum hides it.
            playerVacuum = Instantiate(vacuumPrefab).GetComponent<Vacuum>();
            playerVacuum.player = this;
            playerVacuum.playerNum = playerNum;
            playerVacuum.gameObject.SetActive(false);
            playerVacuum.CreateParticleSystems();

            animator = GetComponent<Animator>();
            animator.runtimeAnimatorController = animatorController[playerNum - 1];

            deadCooldown = LevelConfig.player_deadCooldown;
            base.Awake();

            rigidBody.gravityScale = LevelConfig.player_gravity;
        }

        protected void Start()
        {
            // An indicator is added only when the level defines both team prefabs. It is parented
            // to the player so it follows the body.
            if (LevelLogic.instance.team1Indicator != null && LevelLogic.instance.team2Indicator != null)
            {
                if(team == 1)
                {
                    GameObject newGo = Instantiate(LevelLogic.instance.team1Indicator);
                    newGo.SetCenter(GetCenter());
                    newGo.transform.parent = transform;
                }
                else
                {
                    GameObject newGo = Instantiate(LevelLogic.instance.team2Indicator);
                    newGo.SetCenter(GetCenter());
                    newGo.transform.parent = transform;
                }
            }
            
            energyBar = Instantiate(energyBarPrefab);
            energyFillBar = energyBar.GetComponentInChildren<BaseFillBar2D>();

            bombMarker = Instantiate(bombMarkerPrefab);

            // The player starts with its controller disabled. It joins at once only if
            // StateManager has recorded this slot as active; otherwise it waits for
            // ListenToWakeInput.
            EnableController(false);
            if (BaseSingleton<StateManager>.instance.activePlayersSet && BaseSingleton<StateManager>.instance.activePlayers[playerNum - 1])
            {
                StartPlaying();
            }

            // Deathmatch gives a single life, so one death takes the player out of the round.
            if(BaseSingleton<StateManager>.instance.currentMode == "Deathmatch")
            {
                lives = 1;
            }
        }

        protected override void Update()
        {
            base.Update();

            if(playing && !dead)
            {
                stopping = shotAiming || bombAming || vacuumAiming;

                bombCooldown -= Time.deltaTime;
                if (bombCooldown < 0)
                    bombCooldown = 0;


                float toSub;

                // Charging costs maxEnergy / shotAimingMaxTime per second, so a full bar lasts
                // shotAimingMaxTime seconds. For example, 100 energy over 2 s at dt 0.02 costs 1
                // per frame. When the remaining energy can't pay for a frame, the charge stops
                // growing but shotAiming stays set until release.
                if (shotAiming)
                {
                    toSub = maxEnergy / shotAimingMaxTime * Time.deltaTime;
                    if(energy >= toSub)
                    {
                        energy -= toSub;
                        shotAimingTime += Time.deltaTime;
                    }
                }

                // Energy regains only while neither the vacuum nor a shot charge is active, so
                // bomb aiming still regains. It refills from empty in energyRegainTime seconds and
                // is capped at maxEnergy.
                if (!vacuumAiming && !shotAiming)
                {
                    toSub = maxEnergy / energyRegainTime * Time.deltaTime;

                    energy += toSub;

                    if (energy > maxEnergy)
                        energy = maxEnergy;
                }

                // Shots and bombs fire here, one frame after the release that flagged them, so
                // they use the aim from that frame.
                if (shotPrepare)
                    Shoot();

                if (bombPrepare)
                    ThrowBomb();

                // The vacuum is paid for frame by frame. As soon as one frame's cost exceeds the
                // remaining energy, StopVacuum ends it even though the button is still held.
                if (vacuumAiming)
                {
                    toSub = maxEnergy / vacuumAimingMaxTime * Time.deltaTime;

                    if (energy >= toSub)
                    {
                        energy -= toSub;
                        Vacuum();
                    }
                    else
                    {
                        StopVacuum();
                    }
                }
                
                // The player dies after leaving the camera rectangle widened by the per-side level
                // margins.
                if (transform.position.x < LevelLogic.instance.camLogic.leftBound - LevelConfig.level_boundariesX1 ||
                    transform.position.x > LevelLogic.instance.camLogic.rightBound + LevelConfig.level_boundariesX2 ||
                    transform.position.y < LevelLogic.instance.camLogic.bottomBound - LevelConfig.level_boundariesY1 ||
                    transform.position.y > LevelLogic.instance.camLogic.topBound + LevelConfig.level_boundariesY2)
                {
                    if (!dead)
                    {
                        Die();
                    }
                }
                
                UpdateAnimation();

                // The sender is forgotten when the wounded time runs out, or earlier once the
                // player is standing and slower than player_safeVelocity.
                if(blastSender != null)
                {
                    if(woundedTime > 0)
                    {
                        woundedTime -= Time.deltaTime;
                    }
                    else
                    {
                        Safe();
                    }

                    if(rigidBody.velocity.magnitude < LevelConfig.player_safeVelocity && standing)
                    {
                        Safe();
                    }
                }

                DrawPlayerObjects();
            }
        }

        protected override void EnableController(bool enable)
        {
            base.EnableController(enable);

            // Enabling or disabling the controller toggles every child, plus the separately
            // instantiated energy bar and bomb marker.
            for (int n = 0; n < transform.childCount; n++)
            {
                transform.GetChild(n).gameObject.SetActive(enable);
            }

            if (energyBar)
            {
                energyBar.SetActive(enable);
            }
            if (bombMarker)
            {
                bombMarker.SetActive(enable);
            }
            // Turning the controller off also hides the vacuum and the aim line, which would
            // otherwise keep their last state.
            if (!enable)
            {
                playerVacuum.StopParticleSystems();
                playerVacuum.gameObject.SetActive(false);
                lineRenderer.enabled = false;
            }
        }

        public override void Die()
        {
            // A death counts only while playing, not dead and not invulnerable. Repeat calls, such
            // as the bounds check on later frames, do nothing then.
            if(playing && !dead && !invulnerable)
            {
                for (int n = 0; n < transform.childCount; n++)
                {
                    transform.GetChild(n).gameObject.SetActive(false);
                }

                GameObject deathGo = Instantiate(deathPrefab[playerNum - 1]);
                Vector2 newPos = GetCenter();
                // The death effect is clamped to 0.20 inside the camera bounds, so a player who
                // died off-screen still shows the effect at the nearest edge.
                newPos.x = Mathf.Clamp(newPos.x, LevelLogic.instance.camLogic.leftBound + 0.20f, LevelLogic.instance.camLogic.rightBound - 0.20f);
                newPos.y = Mathf.Clamp(newPos.y, LevelLogic.instance.camLogic.bottomBound + 0.20f, LevelLogic.instance.camLogic.topBound - 0.20f);
                deathGo.ChangePos(newPos);

                BaseSingleton<SoundManager>.instance.PlaySound(LevelLogic.instance.gameObject, deathSound, 0.6f);
                
                base.Die();

                // Scoring runs after base.Die, so the alive count in DeathmatchDeath sees the
                // state after this death.
                if(BaseSingleton<StateManager>.instance.currentMode == "Deathmatch")
                {
                    DeathmatchDeath();
                }
            }
        }

        public override void Revive()
        {
            // Revive clears every aiming, prepare and cooldown state, so nothing started before
            // the death carries over. StopVacuum also hides the vacuum.
            canDoubleJump = false;

            bombAming = false;
            bombCooldown = 0;

            shotAiming = false;
            shotAimingTime = 0;

            vacuumAiming = false;
            StopVacuum();

            bombPrepare = false;
            shotPrepare = false;
            stopping = false;
            base.Revive();

            BaseSingleton<SoundManager>.instance.PlaySound(LevelLogic.instance.gameObject, spawnSound, 1f);
        }
        #endregion

        void DeathmatchDeath()
        {
            // A kill by another player gives that player +1. A death from one's own blast or with
            // no recorded sender costs the dying player 1 point.
            if(blastSender != null && blastSender != this)
            {
                BaseSingleton<StateManager>.instance.AddScore(blastSender.playerNum, 1);
            }
            else
            {
                BaseSingleton<StateManager>.instance.AddScore(playerNum, -1);
            }

            int aliveCount = 0;

            foreach (LevelPlayer p in LevelLogic.instance.players)
            {
                if (!p.dead)
                    aliveCount++;
            }

            // When at most one player remains not dead, the round ends: active players are saved,
            // the score screen is shown and the black panel fades in without fading out again.
            if(aliveCount <= 1)
            {
                BaseSingleton<StateManager>.instance.SetActivePlayers(LevelLogic.instance.players);                
                BaseSingleton<StateManager>.instance.ShowScoreScreen();
                LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D>().StartTransitionIn();
                LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D>().transitionOutAvailable = false;
            }
        }

        #region ACTIONS
        protected void Shoot()
        {
            shotPrepare = false;
            Blast go = Instantiate(blastPrefab).GetComponent<Blast>();
            go.ChangePosXY(GetCenter().x, GetCenter().y);
            go.direction = aim;
            // Blast energy is the energy spent charging. For example, 1.5 s of charge with
            // maxEnergy 100 and a 2 s maximum gives 75.
            go.energy = (shotAimingTime * maxEnergy) / shotAimingMaxTime;
            go.player = this;
            shotAimingTime = 0;

            BaseSingleton<SoundManager>.instance.PlaySound(LevelLogic.instance.gameObject, shootBlastSound, 0.5f);
        }
    
        protected void Jump()
        {
            // A grounded jump is free. In the air the player first uses the free double jump, then
            // further jumps as long as energy is above zero.
            if (standing)
            {
                rigidBody.velocity = new Vector2(rigidBody.velocity.x, LevelConfig.player_jumpSpeed);
                GameObject puff = Instantiate(jumpPrefab[playerNum - 1]);
                puff.ChangePosXY(GetCenter().x, GetBottom());

                BaseSingleton<SoundManager>.instance.PlaySound(LevelLogic.instance.gameObject, jumpSound, 0.6f);
            }
            else if (canDoubleJump || energy > 0) 
            {
                if(canDoubleJump)
                {
                    canDoubleJump = false;
                    rigidBody.velocity = new Vector2(rigidBody.velocity.x, LevelConfig.player_doubleJumpSpeed);
                }
                else
                {
                    rigidBody.velocity = new Vector2(rigidBody.velocity.x, LevelConfig.player_moreJumpSpeed);
                    // An extra air jump costs one second's worth of charge energy, maxEnergy /
                    // shotAimingMaxTime.
                    energy -= maxEnergy / shotAimingMaxTime;
                }
                
                // Every air jump also fires a downward blast from the feet, with the energy of a
                // one-second charge.
                Blast go = Instantiate(blastPrefab).GetComponent<Blast>();
                go.ChangePosXY(GetCenter().x, GetBottom());
                go.direction = Vector2.down;
                go.energy = maxEnergy / shotAimingMaxTime;
                go.player = this;

                BaseSingleton<SoundManager>.instance.PlaySound(LevelLogic.instance.gameObject, jumpSound, 0.6f);
            }
        }

        protected void ThrowBomb()
        {
            bombPrepare = false;
            bombCooldown = LevelConfig.player_bombCooldown;
            GameObject go = Instantiate(bombPrefab[playerNum-1]);
            Bomb bomb = go.GetComponent<Bomb>();
            bomb.player = this;

            // The bomb spawns slightly ahead along the aim, 0.2 times the aim's x and 0.3 times
            // its y, and is launched at bomb_shootSpeed in that direction.
            go.SetCenter(GetCenter() + new Vector2(aim.x * 0.2f, aim.y * 0.3f));
            go.GetComponent<Rigidbody2D>().velocity = new Vector2(aim.x * LevelConfig.bomb_shootSpeed, aim.y * LevelConfig.bomb_shootSpeed);

            BaseSingleton<SoundManager>.instance.PlaySound(LevelLogic.instance.gameObject, shootBombSound, 1f);
        }

        protected void Vacuum()
        {
            // Atan2 turns the aim into an angle. For example, aim (0, 1) gives pi/2, which is 90
            // degrees for the vacuum's rotation.
            float rot_z = Mathf.Atan2(aim.y, aim.x);

            playerVacuum.ChangePosXY(GetCenter().x, GetCenter().y);
            playerVacuum.direction = aim;
            playerVacuum.ChangeRotZ(rot_z * Mathf.Rad2Deg);
            playerVacuum.gameObject.SetActive(true);
            playerVacuum.ResizeParticleSystems();
        }

        protected void StopVacuum()
        {
            vacuumAiming = false;
            playerVacuum.StopParticleSystems();
            playerVacuum.gameObject.SetActive(false);
            BaseSingleton<SoundManager>.instance.StopSound(gameObject, vacuumSound);
        }
        #endregion

        protected void DrawPlayerObjects()
        {
            if (shotAiming || bombAming || vacuumAiming)
            {
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(0, new Vector3(GetCenterX(), GetCenterY()));
                // While aiming, the facing follows the aim rather than movement, so the sprite
                // turns toward the target.
                facingRight = (aim.x > 0);
                lineRenderer.SetPosition(1, new Vector3(GetCenterX() + aim.x * LevelConfig.player_aimLineLong, GetCenterY() + aim.y * LevelConfig.player_aimLineLong));
            }
            else
            {
                lineRenderer.enabled = false;
            }

            // The energy bar sits 0.08 above the player's top, and the bomb marker is offset 0.43
            // to its right.
            energyBar.SetCenter2D(GetCenter().x, GetTop() + 0.08f);
            energyFillBar.percent = energy / maxEnergy;

            bombMarker.SetCenter2D(GetCenter().x + 0.43f, GetTop() + 0.08f);
            // A grey bomb marker means the bomb is still cooling down; white means it can be
            // thrown.
            if (bombCooldown > 0)
                bombMarker.ChangeColor2DRGB(0.3f, 0.3f, 0.3f);
            else
                bombMarker.ChangeColor2DRGB(1f, 1f, 1f);
        }

        #region INPUT HANDLING
        protected override void ListenToWakeInput()
        {
            InputActions inputActions = BaseSingleton<GamepadManager>.instance.GetInputActions(playerNum);

            if (inputActions != null)
            {
                // Any action button, or a stick pushed past half its range, makes an idle slot
                // join the game.
                if (inputActions.Action1.WasPressed || inputActions.Action2.WasPressed || inputActions.Action3.WasPressed || inputActions.Action4.WasPressed ||
                    new Vector2(inputActions.Move.X, inputActions.Move.Y).magnitude > 0.5f)
                {
                    StartPlaying();
                }
            }
        }

        protected override void UpdateVelocity()
        {
            float velocityX = rigidBody.velocity.x;
            float velocityY = rigidBody.velocity.y;

            // Both axes are clamped to player_maxVel before steering, so blasts can't push the
            // player beyond that speed here.
            velocityX = Mathf.Clamp(velocityX, -LevelConfig.player_maxVel, LevelConfig.player_maxVel);
            velocityY = Mathf.Clamp(velocityY, -LevelConfig.player_maxVel, LevelConfig.player_maxVel);

            float desiredVelocityX;

            if(stopping)
            {
                desiredVelocityX = 0;
            }
            else
            {
                desiredVelocityX = movingLeft ? -LevelConfig.player_runSpeed : (movingRight ? LevelConfig.player_runSpeed : 0);
            }

            // The gap to the desired speed is capped at runSpeed. Traction then closes part of it
            // each frame, and a gap under 0.15 snaps straight to the target. For example, a gap of
            // 1 with traction 10 at dt 0.02 adds 0.2.
            float velocityDistX = desiredVelocityX - velocityX;
            velocityDistX = Mathf.Clamp(velocityDistX, -LevelConfig.player_runSpeed, LevelConfig.player_runSpeed);

            if (Mathf.Abs(velocityDistX) < 0.15)
            {
                velocityX = desiredVelocityX;
            }
            else
            {
                // Ground and air use different traction, so steering in the air can respond
                // differently than on the ground.
                float traction = collidingDown ? LevelConfig.player_standingTraction: LevelConfig.player_airTraction;
                velocityX += velocityDistX * Time.deltaTime * traction;
            }
            
            // Speed into a wall, ceiling or floor being touched is zeroed so the body doesn't push
            // into it.
            if(velocityX < 0 && collidingLeft)
            {
                velocityX = 0;
            }
            else if(velocityX > 0 && collidingRight)
            {
                velocityX = 0;
            }

            if (velocityY > 0 && collidingUp)
            {
                velocityY = 0;
            }
            else if (velocityY < 0 && collidingDown)
            {
                velocityY = 0;
            }

            // Landing means touching ground while not moving up. The puff and sound play only on
            // the frame standing turns from false to true, and landing restores the double jump.
            if (collidingDown && velocityY <= 0)
            {
                if(!standing)
                {
                    GameObject puff = Instantiate(jumpPrefab[playerNum-1]);
                    puff.SetCenter(gameObject.transform.position);

                    BaseSingleton<SoundManager>.instance.PlaySound(LevelLogic.instance.gameObject, fallSound, 1f);
                }

                standing = true;
                canDoubleJump = true;
            }
            else
            {
                standing = false;
            }

            rigidBody.velocity = new Vector2(velocityX, velocityY);
        }

        protected override void ManageInput()
        {
            InputActions inputActions = BaseSingleton<GamepadManager>.instance.GetInputActions(playerNum);

            if(inputActions != null)
            {
                if (inputActions.Start.WasPressed)
                {
                    BaseSingleton<StateManager>.instance.TogglePause();
                }
                
                if (inputActions.Select.WasPressed)
                {
                    BaseSingleton<StateManager>.instance.ShowMainMenu();
                    LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D>().StartTransitionIn();
                    LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D>().transitionOutAvailable = false;
                    BaseSingleton<StateManager>.instance.SetActivePlayers(LevelLogic.instance.players);
                }

                // With a time scale of 0 the frame delta is 0, so aiming, movement and actions are
                // ignored while paused. Pause and Select still work.
                if (Time.deltaTime > 0)
                {
                    // Keyboard players aim with the mouse, relative to their own centre on screen.
                    // Gamepad players aim with the move stick.
                    if(inputActions.type == InputActionsType.keyboard)
                    {
                        aim = ((Vector2)(Input.mousePosition - Camera.main.WorldToScreenPoint(GetCenter()))).normalized;
                    }
                    else
                    {
                        aim = new Vector2(inputActions.Move.X, inputActions.Move.Y).normalized;
                    }
                    
                    // Normalizing a zero vector gives zero, so with no aim input the player aims
                    // straight ahead in the facing direction.
                    if(aim.magnitude < 0.5f)
                    {
                        aim.x = facingRight ? 1 : -1;
                        aim.y = 0;
                    }

                    // While any aim mode is held the player can't run. Releasing the stick under
                    // 0.5 also stops running.
                    if (!stopping)
                    {
                        if (inputActions.Move.X < -0.5f)
                        {
                            movingLeft = true;
                            movingRight = false;
                            facingRight = false;
                        }
                        else if (inputActions.Move.X > 0.5f)
                        {
                            movingLeft = false;
                            movingRight = true;
                            facingRight = true;
                        }
                        else
                        {
                            movingRight = false;
                            movingLeft = false;
                        }
                    }
                    else
                    {
                        movingRight = false;
                        movingLeft = false;
                    }


                    if (inputActions.Action1.WasPressed)
                    {
                        Jump();
                    }

                    // Only one aim mode can run at a time, and the vacuum needs some energy to
                    // start.
                    if (inputActions.Action2.WasPressed && 
                        !shotAiming && !bombAming && !vacuumAiming && 
                        energy > 0)
                    {
                        vacuumAiming = true;
                        BaseSingleton<SoundManager>.instance.PlaySound(gameObject, vacuumSound, 0.5f);
                    }

                    // Releasing the button stops the vacuum even if energy had already ended it.
                    if (inputActions.Action2.WasReleased)
                    {
                        StopVacuum();
                        BaseSingleton<SoundManager>.instance.StopSound(gameObject, vacuumSound);
                    }

                    if (inputActions.Action3.WasPressed && !shotAiming && !bombAming && !vacuumAiming && energy > 0)
                    {
                        BaseSingleton<SoundManager>.instance.PlaySound(gameObject, chargeSound, 0.5f);

                        float toSub;
                        // Starting a charge pays one second's worth of energy up front and credits
                        // the same second to shotAimingTime. For example, 100 energy over a 2 s
                        // maximum pays 50 and starts at 1 s.
                        toSub = maxEnergy / shotAimingMaxTime;

                        energy -= toSub;

                        shotAiming = true;
                        shotAimingTime = (toSub / maxEnergy) * shotAimingMaxTime;
                    }

                    // The charge sound stops on any release, but a shot is flagged only if a
                    // charge was actually running.
                    if (inputActions.Action3.WasReleased)
                    {
                        BaseSingleton<SoundManager>.instance.StopSound(gameObject, chargeSound);
                        if(shotAiming)
                        {
                            shotPrepare = true;
                            shotAiming = false;
                        }
                    }

                    // A bomb can be aimed only when no other aim mode is active and the cooldown
                    // has reached 0.
                    if (inputActions.Action4.WasPressed && !shotAiming && !bombAming && !vacuumAiming && bombCooldown <= 0)
                    {
                        bombAming = true;
                    }

                    if (inputActions.Action4.WasReleased)
                    {
                        if(bombAming)
                        {
                            bombPrepare = true;
                            bombAming = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region HEALTH
        public void ReceiveBlast(float energy, Vector2 dir, LevelPlayer sender)
        {
            if (!invulnerable)
            {
                Vector2 newVel = new Vector2();
                // The push is blast energy times direction times player_blastFactor, added to the
                // current velocity and clamped to player_maxVel on each axis.
                newVel.x = Mathf.Clamp(rigidBody.velocity.x + (energy * dir.x * LevelConfig.player_blastFactor), -LevelConfig.player_maxVel, LevelConfig.player_maxVel);
                newVel.y = Mathf.Clamp(rigidBody.velocity.y + (energy * dir.y * LevelConfig.player_blastFactor), -LevelConfig.player_maxVel, LevelConfig.player_maxVel);
                rigidBody.velocity = newVel;

                blastSender = sender;
                woundedTime = LevelConfig.player_woundedTime;
            }
        }
        #endregion

        private void UpdateAnimation()
        {
            // Vertical motion takes priority: falling sets 3, rising sets 4, horizontal-only
            // motion sets 1, and rest sets 0.
            if(rigidBody.velocity.y < 0)
            {
                animator.SetInteger("AnimState", 3);
            }
            else if(rigidBody.velocity.y > 0)
            {
                animator.SetInteger("AnimState", 4);
            }
            else if(rigidBody.velocity.x != 0)
            {
                animator.SetInteger("AnimState", 1);
            }
            else
            {
                animator.SetInteger("AnimState", 0);
            }

            ChangeScaleX(facingRight ? 1 : -1);
        }

        private void Safe()
        {
            // Safe forgets the sender, so a later death is no longer credited to it.
            blastSender = null;
            woundedTime = 0;
        }
    }
}
