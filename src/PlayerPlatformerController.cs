/*
 * Drives the hero on top of PhysicsObject. ComputeVelocity reads the on-screen button flags on
 * mobile or Unity input elsewhere, then sets targetVelocity, the gravity modifier and the animator
 * parameters, handling death, climbing, water and knockback along the way. Trigger callbacks deal
 * damage: they lower Data.bleed, refresh the heart icons and start a two-second invincibility that
 * an Invoke clears. Equipment ids change abilities: item 2 gives a double jump, and item 1 lets
 * the hero cling to climbable walls. Story scenes freeze the hero through startPlot, plotFinish or
 * a Plot-tagged trigger, and Revive restores five health after death.
 */
using System;
using UnityEngine;

public class PlayerPlatformerController : PhysicsObject
{
    public GameObject climpWallYanwu;
    public GameObject chenTu;
    /// <summary>
    /// Lowered by 2 while the hero is on floating wood and raised back on exit.
    /// </summary>
    public float maxSpeed = 7;
    public float jumpTakeOffSpeed = 7;
    /// <summary>
    /// This is the gravity modifier used when the hero is neither climbing nor in water.
    /// </summary>
    public float gravity = 3;
    SpriteRenderer spriteRenderer;
    Animator animator;
    [HideInInspector]
    public Vector2 move;
    AudioSource audioSource;
    public AudioClip attackAudio;
    public AudioClip runAudio;
    /// <summary>
    /// Static so that other scripts can read the hero's current animator state. It is refreshed on
    /// every physics step.
    /// </summary>
    public static AnimatorStateInfo animatorInfo;
    /// <summary>
    /// A step counter for the invincibility blink; the sprite is hidden on every fifth count.
    /// </summary>
    float shake = 0;
    /// <summary>
    /// Set by setJump from the on-screen button and used up in ComputeVelocity on mobile.
    /// </summary>
    bool jumpButtonDown = false, jumpButtonUp = false;
    /// <summary>
    /// While true, the hero stands still with the grounded animation. Only plotFinish clears it.
    /// </summary>
    private bool isPlot;
    /// <summary>
    /// 伤害之后无敌
    /// </summary>
    private bool invincibility = false;
    /// <summary>
    /// 是否受伤
    /// </summary>
    private bool isAttacked = false;
    /// <summary>
    /// 是否正在攻击
    /// </summary>
    public static bool isAttack = false;
    /// <summary>
    /// Holds the last requested horizontal input. ComputeVelocity copies it back into move.x once a
    /// grounded attack no longer roots the hero.
    /// </summary>
    float moveX;
    bool climp = false;
    /// <summary>
    /// 是否在水中
    /// </summary>
    private bool isInWater = false;
    /// <summary>
    /// Latches true once the hero leaves the ground, so that landing spawns dust and refills the
    /// jumps only once.
    /// </summary>
    private bool onGrounded = false;
    /// <summary>
    /// The number of jumps left before the next landing: 1 normally, 2 with item 2.
    /// </summary>
    int jumpNum = 0;
    /// <summary>
    /// Records the current jump mode, so SetJumpType resets jumpNum only when the equipment
    /// changes.
    /// </summary>
    int jumpType = 1;

    /// <summary>
    /// The heart icons; the first Data.bleed of them are shown.
    /// </summary>
    public GameObject[] bleeds;
    [HideInInspector]
    public bool isDied;

    // Use this for initialization
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        move = Vector2.zero;
        audioSource = GetComponent<AudioSource>();
        // Draws the hearts for the health carried over before the first frame.
        showBleeds(Data.bleed);
    }

    protected override void ChildStart()
    {
        // A nonzero heroX places the hero at the stored position. Both values are then zeroed so
        // that a later scene load does not reuse them.
        if (Data.heroX > 0 || Data.heroX < 0)
        {
            transform.position = new Vector2(Data.heroX, Data.heroY);
            if (Data.direction == -1)
            {
                spriteRenderer.flipX = true;
            }
            Data.heroX = 0;
            Data.heroY = 0;
        }
        else if (Data.heroY > 0 || Data.heroY < 0)
        {
            // Here heroX is zero, so the hero goes to x 0 at the stored heroY. With no stored
            // position at all, it keeps its place in the scene.
            transform.position = new Vector2(Data.heroX, Data.heroY);
        }
    }

    //复活
    public void Revive()
    {
        // Dying in water first moves the hero back to the respawn point.
        if (isInWater)
        {
            SetPosition();
        }
        // Revival gives full health of five and two seconds of invincibility.
        Data.bleed = 5;
        invincibility = true;
        isDied = false;
        animator.Play("stand");
        showBleeds(Data.bleed);
        Invoke("setInvincibilityState", 2);
    }

    protected override void ComputeVelocity()
    {
        // After death nothing moves until Revive clears isDied.
        if (isDied)
        {
            return;
        }
        // The death animation waits until the hero lands, so a fatal hit in the air lets the fall
        // finish first.
        if (Data.bleed <= 0 && this.grounded)
        {
            animator.Play("die");
            isDied = true;
        }
        else
        {
            if (isPlot)
            {
                animator.SetBool("grounded", true);
                animator.SetFloat("velocityX", 0);
            }
            else
            {
                // Jump charges are settled and landing is handled before any input can spend a
                // jump.
                SetJumpType();
                if (!isInWater)
                {
                    OnGroundChengTu();
                }

                animatorInfo = animator.GetCurrentAnimatorStateInfo(0);

                // Climbing and water cancel vertical movement and use a light gravity of 0.2 or
                // 0.1, so the hero sinks slowly.
                if (climp)
                {
                    move.y = 0;
                    gravityModifier = 0.2f;
                }
                else if (isInWater)
                {
                    move.y = 0;
                    gravityModifier = 0.1f;
                }
                else
                {
                    gravityModifier = gravity;
                }

                // Touch platforms read the flags set by the UI buttons; other platforms poll Unity
                // input directly.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // A ground jump needs a charge left and is blocked in water; a wall jump needs
                    // neither.
                    if (jumpButtonDown && jumpNum > 0 && !isInWater)
                    {
                        jumpButtonDown = false;
                        Jump();
                    }
                    else if (jumpButtonDown && climp)
                    {
                        jumpButtonDown = false;
                        ClimpJump();
                    }
                    else if (jumpButtonUp || climp)
                    {
                        // Releasing jump, or hanging on a wall, halves the upward speed on every
                        // step: 7 becomes 3.5, then 1.75, which shortens the jump.
                        if (velocity.y > 0)
                        {
                            velocity.y = velocity.y * 0.5f;
                        }
                    }

                    // The release flag stays set until landing, so the jump keeps being cut on
                    // each step.
                    if (grounded)
                    {
                        jumpButtonUp = false;
                    }
                }
                else
                {
                    // Input is ignored while the hero is knocked back.
                    if (!isAttacked)
                    {
                        if (!climp)
                        {
                            move.x = Input.GetAxis("Horizontal");
                        }
                        moveX = move.x;
                        if (Input.GetButtonDown("Jump") && jumpNum > 0 && !isInWater)
                        {
                            Jump();
                        }
                        else if (Input.GetButtonDown("Jump") && climp)
                        {
                            ClimpJump();
                        }
                        else if (Input.GetButtonUp("Jump") || climp)
                        {
                            if (velocity.y > 0)
                            {
                                velocity.y = velocity.y * 0.5f;
                            }
                        }

                        // The J key attacks on desktop.
                        if (Input.GetKeyDown("j"))
                        {
                            attack();
                        }
                    }

                }

                if (!isAttacked)
                {
                    // A grounded attack roots the hero; an attack in the air keeps its horizontal
                    // input.
                    if (animatorInfo.IsName("attack") && grounded)
                    {
                        move.x = 0;
                    }
                    else
                    {
                        move.x = moveX;
                    }

                    // Turning flips the sprite and Data.direction together, so the two stay in
                    // step.
                    if (spriteRenderer.flipX == true && move.x > 0 ||
                        spriteRenderer.flipX == false && move.x < 0)
                    {
                        spriteRenderer.flipX = !spriteRenderer.flipX;
                        Data.direction = -Data.direction;
                    }
                }
                else
                {
                    // Knockback pushes the hero opposite to the way it faces.
                    move.x = -Data.direction;
                }

                // Knockback ends on the first grounded step.
                if (isAttacked && grounded)
                {
                    move.x = 0f;
                    isAttacked = false;
                }

                playAudio();


                invisible();

                if (!climp)
                {
                    animator.SetBool("grounded", grounded);
                }
                animator.SetBool("climp", climp);
                // velocityX is scaled by maxSpeed, so a full run gives 1.
                animator.SetFloat("velocityX", Mathf.Abs(velocity.x) / maxSpeed);

                if (!isAttacked)
                {
                    // During knockback the hero moves at 2 units per second instead of maxSpeed.
                    targetVelocity = move * maxSpeed;
                }
                else
                {
                    targetVelocity = move * 2f;
                }
            }
        }
    }

    private void Jump()
    {
        // Each jump spends one charge and kicks up dust.
        jumpNum -= 1;
        CreateChenTu();
        velocity.y = jumpTakeOffSpeed;
    }

    private void ClimpJump()
    {
        // Steps one unit away from the facing side before leaping. No jump charge is spent.
        if (Data.direction == -1)
        {
            transform.Translate(Vector2.right * 1);
        }
        else
        {
            transform.Translate(Vector2.left * 1);
        }
        velocity.y = jumpTakeOffSpeed;
    }

    /// <summary>
    /// 伤害之后无敌 闪烁
    /// </summary>
    private void invisible()
    {
        // Called on every physics step. While invincible, the sprite is tinted red and hidden on
        // every fifth step; otherwise the colour, visibility and counter are reset.
        if (invincibility)
        {
            spriteRenderer.color = new Color32(255, 0, 0, 255);
            shake++;
            if (shake % 5 > 0)
            {
                spriteRenderer.enabled = true;
            }
            else
            {
                spriteRenderer.enabled = false;
            }

        }
        else
        {
            spriteRenderer.color = new Color32(255, 255, 255, 255);
            shake = 0;
            spriteRenderer.enabled = true;
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    private void playAudio()
    {
        // The run clip starts only on the ground and only when nothing else is playing, so it does
        // not cut off an attack sound. It is stopped only if the run clip is the one loaded.
        if (Math.Abs(move.x) > 0)
        {
            if (!audioSource.isPlaying && this.grounded)
            {
                audioSource.clip = runAudio;
                audioSource.Play();
            }
        }
        else
        {
            if (audioSource.clip == runAudio)
                audioSource.Stop();
        }
    }

    /// <summary>
    /// 设置跳跃类型，双跳或者一段跳
    /// </summary>
    void SetJumpType()
    {
        // On a wall, the ground jumps are removed and the hero uses ClimpJump instead.
        if (climp)
        {
            jumpNum = 0;
        }
        // Putting on or taking off item 2 resets the charges to the new mode once, and jumpType
        // tracks which mode is active.
        if (Data.HaveEquip(2) && jumpType != 2)
        {
            jumpType = 2;
            jumpNum = 2;
        }
        if (!Data.HaveEquip(2) && jumpType != 1)
        {
            jumpType = 1;
            jumpNum = 1;
        }
    }

    private void OnGroundChengTu()
    {

        // Runs once on the step the hero lands after being airborne: it spawns dust, refills the
        // charges and clears the latch.
        if (this.grounded && onGrounded)
        {
            CreateChenTu();
            if (Data.HaveEquip(2))
            {
                jumpNum = 2;
            }
            else
            {
                jumpNum = 1;
            }
            onGrounded = false;
        }
        else
        {
            onGrounded = onGrounded || (!this.grounded);
        }
    }

    /// <summary>
    /// 设置跳跃状态
    /// </summary>
    /// <param name="isJump"></param>
    public void setJump(bool isJump)
    {
        // Ignored while the hero is knocked back. A press clears any pending release, and a
        // release clears any pending press.
        if (!isAttacked)
        {
            if (isJump)
            {
                this.jumpButtonUp = false;
                this.jumpButtonDown = true;
            }
            else
            {
                this.jumpButtonDown = false;
                this.jumpButtonUp = true;
            }
        }
    }

    /// <summary>
    /// 设置移动状态
    /// </summary>
    /// <param name="m"></param>
    public void setMove(int m)
    {
        // Stores the button direction in both move.x and moveX; ComputeVelocity copies moveX back
        // into move.x.
        if (!isAttacked && m != 0)
        {
            move.x = m;
            moveX = move.x;
        }
        else
        {
            move.x = m;
            moveX = move.x;
        }
    }

    /// <summary>
    /// 攻击状态
    /// </summary>
    public void attack()
    {
        // No new attack starts while the hero is knocked back or already in the attack state.
        // isAttack stays raised for 0.1 s until setAttack clears it.
        if (!isAttacked && !animatorInfo.IsName("attack"))
        {
            isAttack = true;
            Invoke("setAttack", 0.1f);
            audioSource.clip = attackAudio;
            audioSource.Play();
            animator.Play("attack");
        }
    }

    public void setAttack()
    {
        isAttack = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Any Plot trigger freezes the controls until plotFinish is called.
        if (other.gameObject.tag == "Plot")
        {
            isPlot = true;
        }

        // Damage applies only while the hero is not invincible and still has health.
        if (!invincibility && Data.bleed > 0)
        {
            if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "ChangCi" || other.gameObject.tag == "Enemy_weapon")
            {

                // The last heart gives no invincibility: at 1 health this is false, and health
                // drops to 0.
                invincibility = Data.bleed > 1;

                // Contact with an enemy bounces the hero up at speed 7, and SetHeroState starts
                // the knockback after shellRadius seconds.
                velocity.y = 7;
                Invoke("SetHeroState", shellRadius);
                Invoke("setInvincibilityState", 2);
                Data.bleed = Data.bleed - 1;
                showBleeds(Data.bleed);
            }
            // Hits from arms and floor spikes knock the hero back at once, without the bounce.
            if (other.gameObject.tag == "Enemy_arm" || other.gameObject.tag == "DiCi")
            {
                invincibility = Data.bleed > 1;

                isAttacked = true;
                Invoke("setInvincibilityState", 2);
                Data.bleed = Data.bleed - 1;
                showBleeds(Data.bleed);
            }
        }
    }

    private void SetHeroState()
    {
        isAttacked = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Clinging to a wall needs item 1. The dust trail starts here and keeps rescheduling
        // itself while climp stays true.
        if (other.gameObject.tag == "CanClimpWall" && Data.HaveEquip(1))
        {
            climp = true;
            CreateClimpWallYanwu();
        }

        if (other.gameObject.tag == "shisun")
        {
            // shisun hits are not blocked by invincibility, so each one costs a heart. They keep
            // any invincibility already running.
            invincibility = invincibility || Data.bleed > 1;

            isAttacked = true;
            Invoke("setInvincibilityState", 2);
            Data.bleed = Data.bleed - 1;
            showBleeds(Data.bleed);
        }

        // Water costs one health. With health to spare, for example 2 before the hit, the hero is
        // moved to the respawn point after 0.3 s; otherwise Revive makes the move.
        if (other.tag == "water")
        {
            if (Data.bleed > 1)
            {
                Invoke("SetPosition", 0.3f);
            }
            Data.bleed = Data.bleed - 1;
            showBleeds(Data.bleed);
            isInWater = true;
        }

        // Floating wood slows the run by 2 until the hero leaves it.
        if (other.tag == "floatWood")
        {
            maxSpeed -= 2;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving the wall stops both the dust loop and the cling.
        if (other.gameObject.tag == "CanClimpWall" && Data.HaveEquip(1))
        {
            CancelInvoke("CreateClimpWallYanwu");
            climp = false;
        }
        if (other.tag == "floatWood")
        {
            maxSpeed += 2;
        }
    }

    private void SetPosition()
    {
        // Keeps any invincibility, or grants it unless the hero is on the last heart, then moves
        // the hero to the respawn point that RevivePosition recorded.
        invincibility = invincibility || Data.bleed > 1;
        Invoke("setInvincibilityState", 2);
        transform.position = Data.revivepPosition;
        isInWater = false;
    }

    private void CreateClimpWallYanwu()
    {
        // While climbing it reschedules itself every 0.1 s, placing dust 0.3 units to the side the
        // hero faces and 0.4 units below.
        if (climp)
        {
            if (!spriteRenderer.flipX)
            {
                Instantiate(climpWallYanwu, new Vector2(transform.position.x + 0.3f, transform.position.y - 0.4f), Quaternion.identity);
            }
            else
            {
                Instantiate(climpWallYanwu, new Vector2(transform.position.x - 0.3f, transform.position.y - 0.4f), Quaternion.identity);
            }
            Invoke("CreateClimpWallYanwu", 0.1f);
        }
    }

    /// <summary>
    /// 创建尘土
    /// </summary>
    private void CreateChenTu()
    {
        Instantiate(chenTu, new Vector2(transform.position.x, transform.position.y - 0.4f), Quaternion.identity);
    }

    /// <summary>
    /// 显示血量
    /// </summary>
    /// <param name="bleed"></param>
    private void showBleeds(int bleed)
    {
        // Icon i is shown when i is less than bleed. For example, bleed 3 with five icons shows
        // icons 0 to 2 and hides 3 and 4; zero or negative health hides all of them.
        for (int i = 0; i < bleeds.Length; i++)
        {
            if (i < bleed)
            {
                bleeds[i].SetActive(true);
            }
            else
            {
                bleeds[i].SetActive(false);
            }
        }
    }

    private void setInvincibilityState()
    {
        invincibility = false;
    }

    public void plotFinish()
    {
        isPlot = false;
    }
    public void startPlot()
    {
        isPlot = true;
    }

}
