/*
 * Moves a platform horizontally at one unit per second and reverses it after it drifts more than
 * MovingDistance from where it last turned. While an object tagged Player is inside its trigger,
 * it carries the hero the same way unless the hero's animator is in run or jump.
 */
using UnityEngine;

public class FloatWood : MonoBehaviour {
	private readonly int
		speed = 1;
	
	private Transform
		player;

	public PlayerPlatformerController
		controller;

	public float
		MovingDistance = 400;

	private bool
		isHeroOn;

	private float
		x;

	public bool
		frond;

	void Start() {
		player = GameObject.Find("hero").transform;
		x = transform.position.x;
	}

	void Update() {
		float position = transform.position.x;
		if (isHeroOn) {
			//不是跳跃和奔跑状态才移动
			if (!PlayerPlatformerController.animatorInfo.IsName("run") && !PlayerPlatformerController.animatorInfo.IsName("jump")) {
				if (frond) {
					player.transform.Translate(Vector2.right * Time.deltaTime * speed);
				} else {
					player.transform.Translate(Vector2.left * Time.deltaTime * speed);
				}
			}
		}
		
		// A MovingDistance of zero or less disables turning, so the platform keeps going one way;
		// x is reset to the turning point so each leg is measured afresh.
		if (Mathf.Abs(position - x) > MovingDistance && MovingDistance > 0) {
			ChangeDirection();
			x = transform.position.x;
		}
		
		
		
		if (frond) {
			transform.Translate(Vector2.right * Time.deltaTime * speed);
		} else {
			transform.Translate(Vector2.left * Time.deltaTime * speed);
		}
	}

	public void ChangeDirection() {
		frond = !frond;
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.gameObject.tag == "Player") {
			isHeroOn = true;
		}
	}

	void OnTriggerExit2D(Collider2D collision) {
		if (collision.gameObject.tag == "Player") {
			isHeroOn = false;
		}
	}
}
