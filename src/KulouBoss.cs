/*
 * Implements a skeleton boss fight that runs entirely in ComputeVelocity, with ChildFixedUpdate
 * left empty. Each call handles death, restores the boss as dead when the save says it was beaten,
 * and takes hits. Unless the attack animation is playing, it then chases or patrols and runs
 * ChangeState, which sets up melee attacks and the rage cycle. Rage is driven by Invoke timers
 * that switch between walking backward and jump attacks. A gate animator closes once the hero is
 * deep in the arena and opens when the boss dies. The death position is saved to PlayerPrefs so a
 * later load can place the corpse again.
 */
using UnityEngine;
using Anima2D;


public class KulouBoss : Enemy
{

    public Collider2D weapon;

    public Collider2D body;

    public SpriteMeshInstance[] spriteMeshs;

    public Animator zhalanAnimator;

    /// <summary>
    /// Trigger on the boss's back. During rage it ends a walk-back early when the back reaches a
    /// wall.
    /// </summary>
    public EnemyHead enemyBackHead;

    private AnimatorStateInfo animatorInfo;

    /// <summary>
    /// Walk-backs left in the current rage. The cycle resets when this reaches 0.
    /// </summary>
    private int RageAttackNum;

    private bool RageState = false;

    private bool RageAttackState = false;

    private bool WalkBackState = false;

    private bool CanJump = false;

    protected override void ChildStart()
    {
    }

    protected override void ChildFixedUpdate()
    {

    }

    protected override void ComputeVelocity()
    {

        if (Blood <= 0)
        {
            weapon.enabled = false;
            body.enabled = false;
            animator.Play("die");
            zhalanAnimator.Play("up");
            return;
        }
        // A save value of 2 or more means this boss was already beaten: it is put back as dead at
        // its saved position, and on later calls the Blood check above applies.
        if (SaveGame.GetDieBoss() >= 2)
        {
            Blood = 0;
            weapon.enabled = false;
            body.enabled = false;
            animator.Play("die");
            transform.position = new Vector2(PlayerPrefs.GetFloat("kulouBossX"), PlayerPrefs.GetFloat("kulouBossY"));

        }

        animatorInfo = animator.GetCurrentAnimatorStateInfo(0);

        // Hits are checked before the attack-animation return, so the boss can be damaged
        // mid-swing.
        if (PlayerPlatformerController.isAttack && !attacked && attackCheck.isAttacked)
        {
            Attacked(true, false);
        }

        // During the attack animation no movement or state is updated, so the weapon keeps
        // whatever state SetWeapon gave it.
        if (animatorInfo.IsName("attack"))
        {
            return;
        }



        if (animatorInfo.IsName("jump_up"))
        {
            weapon.enabled = true;

        }
        else
        {
            weapon.enabled = false;
        }

        // Once the hero is past x 215 and below y -35, the gate plays "down". KulouBoss only
        // chases a hero beyond x 220.
        if (attackCheck.player.position.x > 215 && attackCheck.player.position.y < -35)
        {
            zhalanAnimator.Play("down");
        }

        float distance = Mathf.Abs(attackCheck.player.position.x - transform.position.x);
        if (JudgeHeroPosition(distance) && attackCheck.player.position.x > 220)
        {

            if (enemyHead != null && enemyHead.headToWall)
            {
                num = 0;
                gravityModifier = 0;
                animator.Play("walk");
            }
            else
            {
                gravityModifier = gravity;
                speed = RunSpeed;
                animator.Play("run");
            }

            // Same 1-unit facing slack as Enemy. The boss never turns mid-jump, so a jump attack
            // carries through.
            if (!(direction == -1 && attackCheck.player.position.x - 1 < transform.position.x || direction == 1 && attackCheck.player.position.x + 1 > transform.position.x) && Data.bleed > 0 && !animatorInfo.IsName("jump_up"))
            {
                ChangeDirection();
            }
        }
        else
        {
            if (enemyHead != null && enemyHead.headToWall && (!JudgeHeroPosition(distance) || attackCheck.player.position.x < 220))
            {

                num = 0;
                gravityModifier = gravity;
                ChangeDirection();

            }
            else
            {
                gravityModifier = gravity;
                speed = WalkSpeed;
                num++;
                if (num > MovingDistance && MovingDistance > 0)
                {
                    ChangeDirection();
                    num = 0;
                }
            }
        }

        ChangeState(distance);




        // Walking back moves against the facing direction, so the boss retreats while still facing
        // the hero.
        if (WalkBackState)
        {
            move.x = -direction;
        }
        else
        {
            move.x = +direction;
        }

        if (animatorInfo.IsName("stand"))
        {
            move.x = 0;
        }
        targetVelocity = move * speed;



    }

    private void ChangeState(float distance)
    {

        // When RageAttackNum is 0, rage, walk-back and jump attack are all cleared. This also
        // cancels a RageAttackState that the last SetWalkStateFalse just set.
        if (RageAttackNum == 0)
        {
            RageState = false;
            WalkBackState = false;
            RageAttackState = false;
        }

        if (RageState)
        {
            if (enemyBackHead.headToWall)
            {
                SetWalkStateFalse();
            }
        }


        // The jump attack uses 2 extra units of reach and 2 extra walk speed. A grounded boss with
        // CanJump leaps at 6 upward and schedules the next walk-back 1 s later. While airborne,
        // the weapon is enabled and "jump_up" plays.
        if (RageAttackState && distance <= attackDistance + 2 && JudgeHeroPosition(distance) && attackCheck.player.position.x > 220)
        {
            speed = WalkSpeed + 2;
            if (grounded)
            {
                if (CanJump)
                {
                    velocity.y = 6f;
                    Invoke("SetWalkStateTrue", 1f);
                    CanJump = false;
                }
            }
            else
            {
                SetWeapon();
                animator.Play("jump_up");
            }
        }
        else
        {
            if (!WalkBackState)
            {
                // The IsInvoking check keeps the melee attack from being scheduled again while it
                // waits or plays. The attack starts 0.5 s later and the weapon 1.5 s later.
                if (distance <= attackDistance && JudgeHeroPosition(distance) && attackCheck.player.position.x > 220)
                {
                    // The guards keep the delayed attack from being queued again while it waits
                    // or plays; attack starts 0.5 s later, weapon 1.5 s later.
                    if (!animatorInfo.IsName("attack"))
                    {
                        animator.Play("stand");
                        if (!IsInvoking("Attack"))
                        {
                            Invoke("Attack", 0.5f);
                            Invoke("SetWeapon", 1.5f);
                        }
                    }
                    
                }
                else
                {
                    if(grounded)
                    {
                        animator.Play("walk");
                    }
                }
            }
        }
        // Reaching one of these health values outside rage starts a rage of RageAttackNum 4. The
        // extra Blood-- moves health off the threshold so the same value can't trigger again. Each
        // 2 s walk-back ends in SetWalkStateFalse and lowers the count (4→3→2→1→0), which allows
        // up to three jumps before the cycle resets.
        if (Blood == 24 || Blood == 19 || Blood == 15 || Blood == 11 || Blood == 7 || Blood == 4)
        {
            if (RageState == false)
            {
                Blood--;
                RageAttackNum = 4;
                RageState = true;
                SetWalkStateTrue();
            };

        }
    }

    private void SetRageAttackState(bool state)
    {
        CanJump = state;
        RageAttackState = state;
    }

    private void SetWalkStateFalse()
    {

        // The WalkBackState check makes a pending 2 s call harmless when the back-head trigger
        // already ended the walk-back.
        if (WalkBackState)
        {
            speed = WalkSpeed;
            RageAttackNum--;
            WalkBackState = false;
            SetRageAttackState(true);
        }
    }

    /// <summary>
    /// Begins a walk-back: the weapon and jump attack are turned off, and after 2 s
    /// SetWalkStateFalse arms the next jump.
    /// </summary>
    private void SetWalkStateTrue()
    {
        weapon.enabled = false;
        SetRageAttackState(false);

        WalkBackState = true;
        animator.Play("walk");

        Invoke("SetWalkStateFalse", 2f);
    }

    private void Attack()
    {
        animator.Play("attack");
    }

    private void SetWeapon()
    {
        weapon.enabled = true;
    }

    public override void Attacked(bool isBoss, bool isMagic)
    {
        base.Attacked(isBoss, isMagic);
        Debug.Log("达到了");
        // A surviving hit tints every sprite mesh red for 0.1 s; ChangeColor then restores white.
        if (Blood != 0)
        {
            for (var i = 0; i < spriteMeshs.Length; i++)
            {
                spriteMeshs[i].color = new Color32(255, 0, 0, 255);
            }
            Invoke("ChangeColor", 0.1f);
        }
        if (Blood == 0)
        {
            // The boss marks itself beaten and saves its position, which ComputeVelocity uses to
            // put the corpse back later.
            Data.dieBoss = 2;
            weapon.enabled = false;
            body.enabled = false;
            PlayerPrefs.SetFloat("kulouBossX", transform.position.x);
            PlayerPrefs.SetFloat("kulouBossY", transform.position.y);
        }
    }

    private void ChangeColor()
    {
        for (var i = 0; i < spriteMeshs.Length; i++)
        {
            spriteMeshs[i].color = new Color32(255, 255, 255, 255);
        }
    }


}
