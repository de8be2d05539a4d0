/*
 * Implements a ground enemy that patrols, chases the hero, is knocked back when hit, and drops
 * coins on death. Physics and the grounded flag come from PhysicsObject; this class overrides
 * ChildFixedUpdate for behaviour and ComputeVelocity for airborne motion. When grounded, the enemy
 * moves by translating the transform directly. In the air, it moves through targetVelocity. Hits
 * arrive either by polling the hero's attack flag against AttackCheck.isAttacked or through a
 * FireBall trigger. KulouBoss and SpiderBoss reuse the fields and Attacked.
 */
using System;
using UnityEngine;

public class Enemy : PhysicsObject
{


    /// <summary>
    /// Tick counter for patrolling: each walking FixedUpdate adds one, and the enemy turns once it
    /// passes MovingDistance.
    /// </summary>
    [HideInInspector]
    public int num;

    [HideInInspector]
    public Vector3 eulerAngles;

    [HideInInspector]
    public Animator animator;

    [HideInInspector]
    public bool attacked;

    [HideInInspector]
    public Vector2 move;

    /// <summary>
    /// Facing direction: -1 pairs with a Y rotation of 0, and 1 pairs with a Y rotation of 180.
    /// ChangeDirection keeps the two in step.
    /// </summary>
    [HideInInspector]
    public int direction = -1;

    [HideInInspector]
    public float speed = 0.5f;

    [HideInInspector]
    public float attackEffectsPosition = 0.2f;
    //攻击范围
    public float attackDistance = 1f;

    //追逐范围x
    public float attackFieldx;
    //追逐范围y
    public float attackFieldy;

    //移动距离
    public int MovingDistance = 400;


    public int Blood;

    public float RunSpeed;

    public float WalkSpeed;

    public float gravity;

    public AttackCheck attackCheck;


    /// <summary>
    /// Bosses play "die" and stay in the scene instead of being destroyed.
    /// </summary>
    public bool isBoss;

    public bool isCanBack = true;

    public EnemyHead enemyHead;


    public int minJinbiNum;
    public int maxJinbiNum;

    public bool haveGemstone;
    public ParticleSystem die_blood;
    public ParticleSystem attack_blood;

    public GameObject jinbi;
    public GameObject gemstone;
    public GameObject attackEffects;

    private void Awake()
    {

        eulerAngles = transform.localEulerAngles;
        animator = GetComponent<Animator>();
        move = Vector2.zero;

    }

    protected override void ChildFixedUpdate()
    {
        // A dead boss stays in the scene on "die" and skips all logic.
        if (Blood <= 0)
        {
            return;
        }

        // Only horizontal distance is passed in. JudgeHeroPosition checks the vertical gap itself.
        float distance = Mathf.Abs(attackCheck.player.position.x - transform.position.x);

        if (JudgeHeroPosition(distance))
        {
            // A wall in front stops the chase, including gravity, until the head trigger clears.
            speed = 0;
            if (enemyHead != null && enemyHead.headToWall)
            {
                num = 0;
                speed = 0;
                gravityModifier = 0;
                animator.Play("walk");
            }
            else
            {
                gravityModifier = gravity;
                speed = RunSpeed;
                animator.Play("run");
            }


            // Turns to face the hero unless it already does, with 1 unit of slack so overlapping
            // bodies don't flip every tick. Facing left at x 5, a hero at 5.5 gives 4.5 < 5 and no
            // turn; a hero at 6.5 turns it right. A hero with no health left is not followed.
            if (!(direction == -1 && attackCheck.player.position.x - 1 < transform.position.x || direction == 1 && attackCheck.player.position.x + 1 > transform.position.x) && Data.bleed > 0)
            {
                ChangeDirection();
            }

        }
        else if (enemyHead != null && enemyHead.headToWall && !JudgeHeroPosition(distance))
        {
            num = 0;
            gravityModifier = gravity;
            animator.Play("walk");
            ChangeDirection();

        }
        else
        {
            gravityModifier = gravity;
            animator.Play("walk");
            speed = WalkSpeed;
            // A MovingDistance of 0 or less turns off the timed turn, so the enemy walks until a
            // wall turns it.
            num++;
            if (num > MovingDistance && MovingDistance > 0)
            {
                ChangeDirection();
                num = 0;
            }
        }

        if (grounded)
        {
            Move();
        }

        // The attacked flag stays set for 0.25 s after a hit, so a swing that keeps isAttack true
        // lands at most once in that time.
        if (PlayerPlatformerController.isAttack && !attacked && attackCheck.isAttacked)
        {
            Attacked(isBoss, false);
        }
    }


    public void Move()
    {
        
        // Knockback applies while the attacked flag is set and the hero is ahead. Translate works
        // in local space, so "right" here is backward from the facing side, at 2 units per second.
        if(isCanBack && attacked)
        {
            if (direction == -1 && attackCheck.player.position.x - 1 < transform.position.x || direction == 1 && attackCheck.player.position.x + 1 > transform.position.x)
            {
                if (Math.Abs(eulerAngles.x) <= 0)
                {
                    transform.Translate(Vector2.right * Time.deltaTime*2);
                }
                else
                {
                    transform.Translate(Vector2.left * Time.deltaTime*2);
                }
                return;
            }
        }
        
        // Local left is forward for both Y rotations, since ChangeDirection turns the whole
        // transform.
        if (Math.Abs(eulerAngles.x) <= 0)
         {
             transform.Translate(Vector2.left * Time.deltaTime * speed);
         }
         else
         {
             transform.Translate(Vector2.right * Time.deltaTime * speed);
         }
        
    }
    
    public virtual void Attacked(bool isBoss,bool isMagic)
    {
        // Melee hits only, and only with equipment 3, add 5 magic, capped at 200.
        if (!isMagic && Data.HaveEquip(3))
        {
            Data.magic += 5;
            if(Data.magic >= 200)
            {
                Data.magic = 200;
            }
        }

        if (Blood != 0)
        {
            attacked = true;
            Invoke("ChangeAttackdeState", 0.25F);
            Blood--;
            Instantiate(attack_blood, transform.position, Quaternion.identity);
            Vector2 position;
            // The hit effect is placed attackEffectsPosition toward the hero's side. It is skipped
            // for the killing blow and for fireball hits.
            if (transform.position.x < attackCheck.player.position.x)
            {
                position = new Vector2(transform.position.x + attackEffectsPosition, transform.position.y);
            }
            else
            {
                position = new Vector2(transform.position.x - attackEffectsPosition, transform.position.y);
            }
            if (Blood != 0 && !isMagic)
            {
                Instantiate(attackEffects, position, Quaternion.identity);
            }
            
        }

        if (Blood == 0)
        {
            
            Instantiate(die_blood, transform.position, Quaternion.identity);
            

            // Random.Range with ints excludes its upper bound, so the +1 makes maxJinbiNum
            // reachable. With 2 and 4, the enemy drops 2 to 4 coins stacked 0.2 units apart.
            int jinbiNum = UnityEngine.Random.Range(minJinbiNum, maxJinbiNum + 1);
            for (int i = 0; i < jinbiNum; ++i)
            {
                Vector2 position = new Vector2(transform.position.x, transform.position.y + i * 0.2f);
                Instantiate(jinbi,position, Quaternion.identity);
            }
            if (isBoss)
            {
                animator.Play("die");
            }
            else
            {
                Destroy(gameObject);
            }

        }
        
    }

    public void ChangeAttackdeState()
    {
        attacked = false;
    }

    protected override void ComputeVelocity()
    {
        // On the ground, Move handles horizontal motion, so velocity is only steered here while
        // airborne.
        if (!grounded)
        {

            move.x = +direction;
            targetVelocity = move * speed;
        }
    }


    public void ChangeDirection()
    {
        if (direction == 1)
        {
            direction = -1;
            eulerAngles.y = 0f;
        }
        else
        {
            direction = 1;
            eulerAngles.y = 180f;
        }

        transform.localRotation = Quaternion.Euler(eulerAngles);
    }




    public bool JudgeHeroPosition( float distance)
    {
        // Both gaps are strict: the hero must be closer than attackFieldx horizontally and
        // attackFieldy vertically.
        if (distance < attackFieldx)
        {
            if(Mathf.Abs(attackCheck.player.position.y - transform.position.y) < attackFieldy)
            {
                return true;
            }
            
        }

        return false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The spike tag kills at once with only the blood effect, with no coin drop.
        if (collision.tag == "DiCi")
        {
            Instantiate(die_blood, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

        // Fireballs count as magic hits, which grant no magic and show no hit effect.
        if (collision.tag == "FireBall" && Blood>0)
        {
            Attacked(isBoss,true);
        }
    }
}
