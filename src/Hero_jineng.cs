/*
 * Pressing K spawns a FireBall at this object's position for 40 Data.magic, and does nothing when
 * less than 40 remains.
 */
using UnityEngine;

public class Hero_jineng : MonoBehaviour
{
	public GameObject
		FireBall;

	void Start()
	{
		 
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.K)) {
			LaunchFireBallL();
		}
	}

	public void LaunchFireBallL() {
		if (Data.magic < 40) {
			return;
		}
		Instantiate(FireBall, transform.position, Quaternion.identity);
		Data.magic -= 40;
	}
}
