/*
 * A ground enemy that chases when the hero is within attackField horizontally and less than one
 * unit vertically, attacks at attackDistance, and otherwise patrols at 0.5, turning every 400
 * physics steps. Hits land when the hero's attack flag is set and attackCheck reports contact;
 * each costs one Blood with a 0.25 s knockback. At zero Blood it spawns particles and coins,
 * destroys itself and lowers Leve1_CreateEnemy.enemyNum.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Kulou : PhysicsObject
{
	private int
		num,
		direction;

	private Vector3
		eulerAngles;

	private SpriteRenderer
		spriteRenderer;

	private Animator
		animator;

	public int
		Blood;

	private bool
		attacked;

	public AttackCheck
		attackCheck;

	public float
		attackField,
		attackDistance = 1f;

	public int
		minJinbiNum,
		maxJinbiNum;
	
	public bool
		haveGemstone;

	private float
		speed = 0.5f;

	public ParticleSystem
		die_blood;

	public ParticleSystem
		attack_blood;

	public GameObject
		jinbi,
		gemstone,
		attackEffects;

	void Awake()
	{
		eulerAngles = transform.localEulerAngles;
		animator = GetComponent<Animator>();
	}

	protected override void ChildFixedUpdate() {
		float distance = Mathf.Abs(attackCheck.player.position.x - transform.position.x);
		if (judgeHeroPosition(distance)) {
			speed = 1.0f;
			animator.SetBool("run", true);
			// direction 0 uses yaw 0 and direction 1 uses yaw 180; the enemy turns only when the
			// hero is not on its facing side.
			if ((direction == 0 && attackCheck.player.position.x < transform.position.x) ||
			    (direction == 1 && attackCheck.player.position.x > transform.position.x)) {
			} else {
				ChangeDirection();
			}

			if (distance <= attackDistance) { //攻击
				speed = 0f;
				animator.Play("kulou_attack");
			} else if (!attackCheck.isAttacked) { //跑动
				animator.Play("kulou_run");
			}

		} else {
			speed = 0.5f;
			animator.SetBool("run", false);
			num++;
			if (num > 400) {
				ChangeDirection();
				num = 0;
			}
		}

		// Movement is in local space, so yaw decides the world direction; while attacked, it is
		// pushed backward at 2 units per second instead of moving at speed.
		if (grounded) {
			if (attacked) {
				if (Math.Abs(eulerAngles.x) <= 0) {
					transform.Translate(Vector2.right * Time.deltaTime * 2);
				} else {
					transform.Translate(Vector2.left * Time.deltaTime * 2);
				}
			} else {
				if (Math.Abs(eulerAngles.x) <= 0) {
					transform.Translate(Vector2.left * Time.deltaTime * speed);
				} else {
					transform.Translate(Vector2.right * Time.deltaTime * speed);
				}
			}
		}
		#region 受到攻击判定
		if (PlayerPlatformerController.isAttack && !attacked) {
			Attacked();
		}
		#endregion
	}

	public void Attacked() {
		if (attackCheck.isAttacked) {
			attacked = true;
			Invoke("ChangeAttackdeState", 0.25f);
			animator.Play("kulou_attacked");
			Blood -= 1;
			Instantiate(attack_blood, transform.position, Quaternion.identity);
			
			Vector2 position;
			if (transform.position.x < attackCheck.player.position.x) {
				position = new Vector2(transform.position.x + 0.2f, transform.position.y);
			} else {
				position = new Vector2(transform.position.x - 0.2f, transform.position.y);
			}

			Instantiate(attackEffects, position, Quaternion.identity);
		}
		if (Blood == 0) {
			Instantiate(die_blood, transform.position, Quaternion.identity);
			Destroy(gameObject);
			// Random.Range with ints excludes the upper bound, hence the +1: a min of 1 and a max
			// of 3 drop 1 to 3 coins, stacked 0.2 apart upward.
			int jinbiNum = Random.Range(minJinbiNum, maxJinbiNum + 1);
			for (int i = 0; i < jinbiNum; i++) {
				//吐出金币
				Vector2 position = new Vector2(transform.position.x, transform.position.y + i * 0.2f);
				Instantiate(jinbi, position, Quaternion.identity);
			}
			Leve1_CreateEnemy.enemyNum -= 1;
		}
	}

	public void ChangeAttackdeState() {
		attacked = false;
	}

	private void ChangeDirection() {
		if (direction == 1) {
			direction = 0;
			eulerAngles.y = 0;
		} else {
			direction = 1;
			eulerAngles.y = 180;
		}
		transform.localRotation = Quaternion.Euler(eulerAngles);
	}

	private bool judgeHeroPosition(float distance) {
		// Both conditions must hold; e.g. an attackField of 3 accepts a hero 2 units away only if
		// the hero is less than 1 unit higher or lower.
		if ((distance < attackField) && Mathf.Abs(attackCheck.player.position.y - transform.position.y) < 1f) {
			return true;
		}
		return false;
	}
}
