/*
 * A pickup that pops up with a random whole-number upward speed of 5 to 9 and drifts left or
 * right, bouncing with halved height on each grounded step. Touching Player spawns the GameObject
 * prefab above it, destroys the pickup, and adds one to Data.money for type 1 or to Data.gemstone
 * for type 2.
 */
using UnityEngine;

public class Jinbi : PhysicsObject {
	private Vector2
		move;

	private float
		y;

	private int
		x;

	public int
		type;

	public GameObject
		GameObject;
	
	void Awake() {
		move = Vector2.zero;
	}

	protected override void ChildStart() {
		
		y = Random.Range(5, 10);
		velocity.y = y;
		x = Random.Range(0, 2);
		
		if (x == 0) {
			x = -1;
		}
		
		move.x = x;
	}

	protected override void ComputeVelocity() {
		targetVelocity = move * 1f;

		if (grounded) {
			if (y >= 1) {
				velocity.y = y;
			} else {
				velocity.y = 0;
			}
			move.x = 0;
			y = y * 0.5f;
		} else {
			move.x = x;
		}
	}

	private void OnTriggerEnter2D(Collider2D c) {
		if (c.gameObject.tag == "Player") {
			Instantiate(GameObject, new Vector2(transform.position.x, transform.position.y + 0.5f), Quaternion.identity);
			Destroy(gameObject);
			switch (type) {
				case 1: {
					Data.money += 1;
					break;
				}
				case 2: {
					Data.gemstone += 1;
					break;
				}
			}
		}
	}
}
