/*
 * A breakable stone that tracks the hero's distance and the angle from hero to stone, mirrored by
 * Data.direction. When the hero's attack flag is set outside its 0.25 s cooldown, a hit within
 * SkillDiatance and within SkillJiaodu degrees of angle 0 drops a coin, spawns attackStone and
 * costs one of four Blood. The last hit also drops two to four coins and, if haveGemstone, a
 * gemstone.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoldStone : MonoBehaviour {
	private Transform
		player;

	private float
		Blood = 4,
		distance,
		SkillDiatance = 2,
		SkillJiaodu = 30;

	private bool
		isAttacked;

	private float
		jiajiao;

	public bool
		haveGemstone;

	public GameObject
		jinbi,
		gemstone,
		attackStone;

	void Awake() {
		player = GameObject.Find("hero").transform;
	}

	void Update() {
		distance = Vector2.Distance(transform.position, player.position);
		
		Vector2 normal = (transform.position - player.position) * Data.direction;
		jiajiao = Mathf.Atan2(normal.y, normal.x) * (180 / (float)Math.PI);
		// Atan2 gives -180 to 180 degrees; adding 360 to negatives maps e.g. -20 to 340, so the
		// cone test checks both ends of the range.
		if (jiajiao < 0) {
			jiajiao = 360 + jiajiao;
		}

		if (PlayerPlatformerController.isAttack && !isAttacked) {
			Attacked();
		}
	}

	private void Attacked() {
		if (distance < SkillDiatance) {
			if (jiajiao <= SkillJiaodu || jiajiao >= 360 - SkillJiaodu) {
				Vector2 position;
				if (transform.position.x < player.position.x) {
					position = new Vector2(transform.position.x + 0.2f, transform.position.y);
				} else {
					position = new Vector2(transform.position.x - 0.2f, transform.position.y);
				}

				Instantiate(jinbi, transform.position, Quaternion.identity);
				Instantiate(attackStone, position, Quaternion.identity);
				Blood -= 1;
				isAttacked = true;
				Invoke("changeAttackdeState", 0.25f);
				if (Blood <= 0) {
					Destroy(gameObject);
					int jinbiNum = Random.Range(2, 5);
					for (int i = 0; i < jinbiNum; i++) {
						Vector2 coinPosition = new Vector2(transform.position.x, transform.position.y + i * 0.2f);
						Instantiate(jinbi, coinPosition, Quaternion.identity);
					}
					//掉宝石
					if (haveGemstone) {
						Instantiate(gemstone, transform.position, Quaternion.identity);
					}
				}
			}
		}
	}

	private void changeAttackdeState() {
		isAttacked = false;
	}
}
