/*
 * Moves 0.1 units per frame along x toward the side the hero was on at Start, yawing 180 and
 * negating the speed when the hero is to the left.
 */
using UnityEngine;

public class PetalBullet : MonoBehaviour {
	private float
		MoveSpeed = 0.1f;

	private Vector3
		eulerAngles;
	
	void Start() {
		ChangeDirection();
	}

	void Update() {
		transform.position = new Vector2(transform.position.x + MoveSpeed, transform.position.y);
	}

	public void ChangeDirection() {
		eulerAngles = transform.localEulerAngles;
		if (transform.position.x < GameObject.Find("hero").transform.position.x) {
			eulerAngles.y = 0;
		} else {
			eulerAngles.y = 180;
			MoveSpeed = -MoveSpeed;
		}
		transform.localRotation = Quaternion.Euler(eulerAngles);
	}
}
