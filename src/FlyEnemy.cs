/*
 * Drives a flying enemy: each frame SetAttackState measures the squared distance to the hero, and
 * Move either patrols or flies at the hero, with a brief knockback after each hit. Hits come from
 * the hero's attack flag plus attackCheck, or from FireBall triggers as magic; Attacked lowers
 * Blood and, at zero, scatters coins and plays die for a boss or destroys the object.
 */
using UnityEngine;

public class FlyEnemy : MonoBehaviour {
	public int
		speed;

	[HideInInspector]
	public int
		direction = -1;

	private float
		x;

	private int
		attackState;

	[HideInInspector]
	public Vector3
		eulerAngles;

	private Transform
		player;

	public AttackCheck
		attackCheck;

	public float
		MovingDistance = 400;

	[HideInInspector]
	public bool
		attacked;

	[HideInInspector]
	public Animator
		animator;

	public int
		Blood;

	public float
		attackDistance;

	public int
		minJinbiNum;

	public int
		maxJinbiNum;

	public bool
		haveGemstone;

	[HideInInspector]
	public float
		attackEffectsPosition = 0.2f;

	public ParticleSystem
		die_blood;

	public ParticleSystem
		attack_blood;

	public GameObject
		jinbi;

	public GameObject
		gemstone;

	public GameObject
		attackEffects;

	void Start() {
		player = GameObject.Find("hero").transform;
		x = transform.position.x;
		eulerAngles = transform.localEulerAngles;
		animator = GetComponent<Animator>();
	}

	void Update() {
		if (Mathf.Abs(transform.position.x - x) > MovingDistance && MovingDistance > 0) {
			ChangeDirection();
			x = transform.position.x;
		}

		SetAttackState();

		if (PlayerPlatformerController.isAttack && !attacked && attackCheck.isAttacked) {
			Attacked(false, false);
		}
	}

	/// <summary>
	/// 是否收到攻击
	/// </summary>
	/// <param name="isBoss">是否是Boss</param>
	/// <param name="isMagic">是否是魔法攻击</param>
	public virtual void Attacked(bool isBoss, bool isMagic) {
		#region 火种相关
		// Non-magic hits with Data.HaveEquip(3) true add 5 to Data.magic, capped at 200; e.g. 198
		// becomes 203, then clamps to 200.
		if (!isMagic && Data.HaveEquip(3)) {
			Data.magic += 5;
			if (Data.magic >= 200) {
				Data.magic = 200;
			}
		}
		#endregion

		if (Blood != 0)
		{
			// attacked blocks further hits from the Update path for 0.25 s, until
			// ChangeAttackdeState clears it, and drives the knockback in Move.
			attacked = true;
			Invoke("ChangeAttackdeState", 0.25f);
			Blood -= 1;
			Instantiate(attack_blood, transform.position, Quaternion.identity);
			
			Vector2 position;
			// The hit effect sits attackEffectsPosition units from the enemy toward the hero's
			// side; e.g. an enemy at x 3 with the hero at x 5 puts it at 3.2.
			if (transform.position.x < attackCheck.player.position.x) {
				position = new Vector2(transform.position.x + attackEffectsPosition, transform.position.y);
			} else {
				position = new Vector2(transform.position.x - attackEffectsPosition, transform.position.y);
			}
			if (Blood != 0 && !isMagic) {
				Instantiate(attackEffects, position, Quaternion.identity);			
			}
		}
		if (Blood == 0) {
			Instantiate(die_blood, transform.position, Quaternion.identity);	
			// One fair draw between min and max gives the coin count.
			int jinbiNum = Random.Range(minJinbiNum, maxJinbiNum + 1);
			for (int i = 0; i < jinbiNum; i++) {
				//吐出金币
				Vector2 position = new Vector2(transform.position.x, transform.position.y + i * 0.2f);
				Instantiate(jinbi, position, Quaternion.identity);
			}
			if (isBoss) {
				animator.Play("die");
			} else if(!isBoss) {
				Destroy(gameObject);
			}
		}
	}

	private void Move(int type) {
		if (attacked) {
			// While attacked is set and the hero lies on the side given by direction, the enemy is
			// pushed at 2 units per second, opposite to its patrol translation, and skips normal
			// movement this frame.
			if ((direction == -1 && attackCheck.player.position.x < transform.position.x) || (direction == 1 && attackCheck.player.position.x > transform.position.x)) {
				if (System.Math.Abs(eulerAngles.x) <= 0) {
					transform.Translate(Vector2.right * Time.deltaTime * 2);
				} else {
					transform.Translate(Vector2.left * Time.deltaTime * 2);
				}
				return;
			}
		}
		// Mode 0 patrols by translating in local space, so the yaw set by ChangeDirection decides
		// the world direction: with y at 180, local left is world right.
		if (type == 0) {
			if (System.Math.Abs(eulerAngles.x) <= 0) {
				transform.Translate(Vector2.left * Time.deltaTime * speed);
			} else {
				transform.Translate(Vector2.right * Time.deltaTime * speed);
			}
		} else if (type == 1) {
			if ((direction == -1 && attackCheck.player.position.x > transform.position.x) || (direction == 1 && attackCheck.player.position.x < transform.position.x)) {
				ChangeDirection();
			}
			transform.position = Vector2.MoveTowards(transform.position, player.position, Time.deltaTime * speed);
		}
	}

	public void ChangeDirection() {
		if (direction == 1) {
			direction = -1;
			eulerAngles.y = 0f;
		} else {
			direction = 1;
			eulerAngles.y = 180f;
		}
		transform.localRotation = Quaternion.Euler(eulerAngles);
	}

	public void ChangeAttackdeState() {
		attacked = false;
	}

	public float JudgeHeroPosition() {
		// The distance is squared, so attackDistance is compared as a squared value: an
		// attackDistance of 4 means a radius of 2 units.
		return (transform.position - player.position).sqrMagnitude;
	}

	public void SetAttackState() {
		// Within attackDistance this selects chase mode 1, and between one and two times
		// attackDistance it selects patrol mode 0; farther away, attackState keeps its last value.
		if (JudgeHeroPosition() <= attackDistance) {
			attackState = 1;
		} else if (JudgeHeroPosition() < 2 * attackDistance && JudgeHeroPosition() > attackDistance) {
			attackState = 0;
		} else if (JudgeHeroPosition() < 0f) {
			attackState = 2;
		}
		
		Move(attackState);
		
	}


	private void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == "DiCi") { //被荆棘灭杀
			Instantiate(die_blood, transform.position, Quaternion.identity);	
			Destroy(gameObject);
		}
		if (collision.tag == "FireBall" && Blood > 0) {
			Attacked(false, true);
		}
	}
}
