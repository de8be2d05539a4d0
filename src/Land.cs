/*
 * Enables its collider only while the hero is over 0.5 units above it, letting the hero pass up
 * through from below.
 */
using UnityEngine;

public class Land : MonoBehaviour {
	private Transform
		player;

	private Collider2D
		land;

	void Start() {
		player = GameObject.Find("hero").transform;
		land = GetComponent<Collider2D>();
	}

	void Update() {
		if (player.position.y - transform.position.y > 0.5) {
			land.enabled = true;
		} else {
			land.enabled = false;
		}
	}
}
