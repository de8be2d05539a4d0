/*
 * Implements a spider boss built on Enemy. It walks and chases like Enemy, attacks through an
 * animator bool, and twice retreats to spawn a wave of babies. ChildFixedUpdate chooses one of
 * three modes: retreating (goToCreateBaby), spawning (createBaby), or the normal chase, which ends
 * in ChangeState. ChangeState sets the attack bool and starts a retreat at health 16 and again at
 * 8. Its death saves a flag and its position so a later load places the corpse again.
 */
using System;
using UnityEngine;

public class SpiderBoss : Enemy
{

    private AnimatorStateInfo animatorInfo;
    /// <summary>
    /// Retreat mode: the spider moves away from the hero until a timer or a wall ends it. The spawn
    /// mode follows.
    /// </summary>
    private bool goToCreateBaby = false;


    private bool createBaby = false;
    private int babyNum = 0;
    /// <summary>
    /// Counts the waves started so far. It keeps each health threshold from starting a second wave
    /// while Blood stays on that value.
    /// </summary>
    private int createBabyNum = 0;

    public GameObject spiderBossBaby;
    public Collider2D leg1;

    public Collider2D leg2;

    public Collider2D body;

    protected override void ChildStart()
    {
        // A larger body, so hit effects are placed 1 unit from the centre instead of 0.2.
        attackEffectsPosition = 1f;
    }

    protected override void ChildFixedUpdate()
    {
        if (Blood <= 0)
        {
            return;
        }

        // A save value of 1 or more means this boss was already beaten: it is restored as dead at
        // its saved position, and the check above applies from then on.
        if (SaveGame.GetDieBoss() >= 1)
        {
            Blood = 0;
            leg1.enabled = false;
            leg2.enabled = false;
            body.enabled = false;
            animator.Play("die");
            transform.position = new Vector2(PlayerPrefs.GetFloat("spiderBossX"), PlayerPrefs.GetFloat("spiderBossY"));

        }

        animatorInfo = animator.GetCurrentAnimatorStateInfo(0);

        float distance = Mathf.Abs(attackCheck.player.position.x - transform.position.x);

        if (goToCreateBaby)
        {
            GoToCreateBabby();
        }
        else if (createBaby)
        {
            speed = 0;
            // CreateBaby raises babyNum to 1 at once and continues by Invoke, so the chain starts
            // only on the first tick of spawn mode.
            if (babyNum == 0)
            {
                CreateBaby();
            }
        }
        else
        {
            if (JudgeHeroPosition(distance))
            {
                speed = 0;

                if (enemyHead != null && enemyHead.headToWall)
                {
                    speed = 0;
                    gravityModifier = 0;

                }
                else
                {
                    gravityModifier = gravity;
                    speed = RunSpeed;
                }

                if (!(direction == -1 && attackCheck.player.position.x - 1 < transform.position.x || direction == 1 && attackCheck.player.position.x + 1 > transform.position.x) && Data.bleed > 0)
                {
                    ChangeDirection();
                }
            }else if (enemyHead != null && enemyHead.headToWall && !JudgeHeroPosition(distance))
            {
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

            ChangeState(distance);
        }


        

        // Unlike Enemy.Move, there is no knockback: a grounded spider always moves forward at the
        // current speed.
        if (grounded)
        {
            if (Math.Abs(eulerAngles.x) <= 0)
            {
                transform.Translate(Vector2.left * Time.deltaTime * speed);
            }
            else
            {
                transform.Translate(Vector2.right * Time.deltaTime * speed);
            }
        }





        if (PlayerPlatformerController.isAttack && !attacked && attackCheck.isAttacked)
        {
            Attacked(true, false);
        }
    }

    public override void Attacked(bool isBoss, bool isMagic)
    {
        base.Attacked(isBoss, isMagic);
        if (Blood == 0)
        {
            Data.dieBoss = 1;
            leg1.enabled = false;
            leg2.enabled = false;
            body.enabled = false;
            PlayerPrefs.SetFloat("spiderBossX", transform.position.x);
            PlayerPrefs.SetFloat("spiderBossY", transform.position.y);

        }
    }

    private void ChangeState(float distance)
    {
        // Within attackDistance the animator's Attack bool is set and the spider stops. It also
        // stays still for as long as the "attack" state plays.
        if (distance <= attackDistance)
        {
            speed = 0;
            animator.SetBool("Attack", true);
        }
        else
        {
            animator.SetBool("Attack", false);
        }

        if (animatorInfo.IsName("attack"))
        {
            speed = 0;
        }
        // The first wave starts at health 16 (count 0) and the second at 8 (count 1). Once the
        // count passes each limit, staying on 16 or 8 doesn't start another wave.
        if ((Blood == 16 && createBabyNum <= 0) || (Blood == 8 && createBabyNum <= 1))
        {
            goToCreateBaby = true;
            createBabyNum++;
            num = 0;
        }
    }

    private void GoToCreateBabby()
    {
        // While facing the hero, the spider turns away and runs at 1.5× walk speed with attacking
        // off, so it retreats from the hero.
        if (direction == -1 && attackCheck.player.position.x - 1 < transform.position.x || direction == 1 && attackCheck.player.position.x + 1 > transform.position.x)
        {
            speed = WalkSpeed * 1.5f;
            ChangeDirection();
            animator.SetBool("Attack", false);
        }

        num++;
        // The retreat ends after more than 200 ticks or at a wall. The spider then freezes with no
        // gravity and switches to spawning.
        if (num > 200 || enemyHead.headToWall)
        {
            num = 0;
            speed = 0;
            gravityModifier = 0;
            goToCreateBaby = false;
            createBaby = true;
        }
    }

    private void CreateBaby()
    {
        // The count goes up before the test, so a wave spawns 9 babies, 0.6 s apart, 1.8 units to
        // the world left of the boss.
        babyNum++;
        if (babyNum < 10)
        {
            Vector2 position = new Vector2(transform.position.x - 1.8f, transform.position.y);
            animator.Play("create_baby");

            Instantiate(spiderBossBaby, position, Quaternion.identity);
            Invoke("CreateBaby", 0.6f);
        }
        else
        {
            // After the wave the spider turns around and walks again. babyNum resets so the next
            // wave can start.
            ChangeDirection();
            num = 0;
            speed = WalkSpeed;
            gravityModifier = gravity;
            createBaby = false;
            babyNum = 0;
            animator.Play("walk");
        }

    }

}
