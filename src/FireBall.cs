/*
 * Flies a projectile along its local right axis each physics step, yawed by Data.direction at
 * start, and on hitting Enemy or ground replaces itself with a FireBallBlast.
 */
using UnityEngine;

public class FireBall : MonoBehaviour {
	public float
		MoveSpeed = 10;

	public GameObject
		FireBallBlast;

	private Vector3
		eulerAngles;

	void Start() {
		ChangeDirection();
	}

	void Update() {
		
	}

	void FixedUpdate() {
		// Translate works in local space, so the 180° yaw from ChangeDirection makes local right
		// point to world left.
		transform.Translate(Vector2.right * MoveSpeed * Time.deltaTime);
	}

	public void ChangeDirection()
	{
		eulerAngles = transform.localEulerAngles;
		if (Data.direction == 1) {
			eulerAngles.y = 0;
		} else {
			eulerAngles.y = 180;
		}
		transform.localRotation = Quaternion.Euler(eulerAngles);
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == "Enemy" || collision.tag == "ground") {
			Destroy(gameObject);
			Vector2 position;
			if (Data.direction == 1) {
				position = new Vector2(transform.position.x + 0.2f, transform.position.y);
			} else {
				position = new Vector2(transform.position.x - 0.2f, transform.position.y);
			}
			Instantiate(FireBallBlast, position, Quaternion.identity);
		}
	}
}
