/*
 * An Enemy subclass that, each physics step, stops and fires one Bullet when JudgeHeroPosition
 * accepts the horizontal distance to the hero. It turns around when its head meets a wall with the
 * hero out of range, and otherwise patrols at WalkSpeed, turning after MovingDistance steps.
 */
using UnityEngine;

public class GrassMonster : Enemy {
	public GameObject
		Bullet;

	private bool
		isAttack;

	private Animator
		animator;

	protected override void ChildStart() {
		base.ChildStart();
		animator = GetComponent<Animator>();
	}

	protected override void ChildFixedUpdate() {
		float distance = Mathf.Abs(attackCheck.player.position.x - transform.position.x);
		if (JudgeHeroPosition(distance)) {
			speed = 0;
			if (enemyHead != null && enemyHead.headToWall) {
				num = 0;
				speed = 0;
				gravityModifier = 0;
				animator.Play("walk");
			} else {
				gravityModifier = gravity;
				speed = 0;
				// isAttack gates the volley: the bullet spawns at 0.8 s, the attack animation flag
				// clears at 1 s, and ChangeAttackState flips isAttack back 4 s after the bullet,
				// so shots are at least 4.8 s apart.
				if (!isAttack) {
					isAttack = true;
					animator.SetBool("attack", true);
					Invoke("PetalBullet", 0.8f);
					Invoke("ChangeAinmation", 1f);
				}
			}
			
			if ((direction == -1 && attackCheck.player.position.x - 1 < transform.position.x) || (direction == 1 && attackCheck.player.position.x + 1 > transform.position.x)) {
				
			} else {
				if (Data.bleed > 0)
				{
					ChangeDirection();
				}
			}
		} else if (enemyHead != null && enemyHead.headToWall && !JudgeHeroPosition(distance)) {
			num = 0;
			gravityModifier = gravity;
			animator.Play("walk");
			ChangeDirection();
		} else {
			gravityModifier = gravity;
			animator.Play("walk");
			speed = WalkSpeed;
			num++;
			// num counts physics steps, so MovingDistance here is a step count, not a distance.
			if (num > MovingDistance && MovingDistance > 0) {
				ChangeDirection();
				num = 0;
			}
		}
		if (grounded) {
			Move();
		}

		#region 受到攻击判定
		if (PlayerPlatformerController.isAttack && !attacked && attackCheck.isAttacked) {
			Attacked(false, false);
		}
		#endregion
	}

	void PetalBullet() {
		Instantiate(Bullet, transform.position, Quaternion.identity);
		Invoke("ChangeAttackState", 4f);
	}

	void ChangeAttackState() {
		isAttack = !isAttack;
	}

	private void ChangeAinmation() {
		animator.SetBool("attack", false);
	}
}
