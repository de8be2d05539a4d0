/*
 * Implements a hanging spider that moves up and down on a tick timer and takes hits the same way
 * as Enemy. It also owns a separate line object that it removes when it dies. FixedUpdate runs the
 * patrol and polls the hero's attack flag against AttackCheck. Attacked then handles damage, the
 * hit effects, coin drops and an optional gemstone.
 */
using UnityEngine;

public class EnemySpider : MonoBehaviour
{

    public float speed;

    private int num;
    public int MovingDistance;
    //向上为1
    private int direction;
    public AttackCheck attackCheck;

    public GameObject line;

    public int Blood;
    public float attackField;
    public float attackDistance = 1f;

    public int minJinbiNum;
    public int maxJinbiNum;

    public bool haveGemstone;
    public ParticleSystem die_blood;
    public ParticleSystem attack_blood;

    public GameObject jinbi;
    public GameObject gemstone;
    public GameObject attackEffects;


    private bool attacked;

    // Start is called before the first frame update
    void Start()
    {
        // Start overrides any Inspector value, so the spider always moves at 0.5 units per second.
        speed = 0.5f;
    }

    private void FixedUpdate()
    {
        num++;
        // Counts FixedUpdate ticks and reverses after more than MovingDistance of them. With 100,
        // each leg lasts 101 ticks.
        if (num > MovingDistance)
        {
            ChangeDirection();
            num = 0;
        }
        if (direction == 0)
        {
            transform.Translate(Vector2.down * Time.deltaTime * speed);
        }
        else
        {
            transform.Translate(Vector2.up * Time.deltaTime * speed);
        }
        if (PlayerPlatformerController.isAttack && !attacked && attackCheck.isAttacked)
        {
            Attacked(false);
        }
    }

    public void Attacked(bool isMagic)
    {
        if (!isMagic && Data.HaveEquip(3))
        {
            Data.magic += 5;
            if (Data.magic >= 200)
            {
                Data.magic = 200;
            }
        }
        // The 0.25 s attacked window keeps one swing from landing on every tick while the hero's
        // attack flag stays set.
        attacked = true;
        Invoke("ChangeAttackdeState", 0.25F);
        Blood--;

        Instantiate(attack_blood, transform.position, Quaternion.identity);
        Vector2 position;
        if (transform.position.x < attackCheck.player.position.x)
        {
            position = new Vector2(transform.position.x + 0.2f, transform.position.y);
        }
        else
        {
            position = new Vector2(transform.position.x - 0.2f, transform.position.y);
        }
        // The hit sprite is shown only for a non-fatal melee hit; it appears 0.2 units toward the
        // hero.
        if (Blood != 0 && !isMagic)
        {
            Instantiate(attackEffects, position, Quaternion.identity);
        }

        if (Blood == 0)
        {

            Instantiate(die_blood, transform.position, Quaternion.identity);
            // Destroy takes effect at the end of the frame, so the coin and gemstone spawns below
            // still read this transform's position.
            Destroy(gameObject);
            Destroy(line);

            // The +1 makes maxJinbiNum inclusive for the integer Random.Range.
            int jinbiNum = UnityEngine.Random.Range(minJinbiNum, maxJinbiNum + 1);
            for (int i = 0; i < jinbiNum; ++i)
            {
                Vector2 coinPosition = new Vector2(transform.position.x, transform.position.y + i * 0.2f);
                Instantiate(jinbi, coinPosition, Quaternion.identity);
            }
            if (haveGemstone)
            {
                Instantiate(gemstone, transform.position, Quaternion.identity);
            }
        }

    }

    public void ChangeAttackdeState()
    {
        attacked = false;
    }

    private void ChangeDirection()
    {

        if (direction == 1)
        {
            direction = 0;
        }
        else
        {
            direction = 1;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Spikes remove the spider and its line without dropping coins.
        if (collision.tag == "DiCi")
        {
            Instantiate(die_blood, transform.position, Quaternion.identity);
            Destroy(gameObject);
            Destroy(line);
        }

        if (collision.tag == "FireBall")
        {
            Attacked(true);
        }
    }
}
