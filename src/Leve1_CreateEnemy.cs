/*
 * A trigger spawn point: the first time Player enters, it instantiates enemy at six fixed
 * positions at y 1, from x -5 to 20, and sets the static enemyNum to 6 and isHaveEnemy to true.
 */
using UnityEngine;

/*怪物出生点*/
public class Leve1_CreateEnemy : MonoBehaviour {
	public GameObject
		enemy;

	/// <summary>
	/// Static, so it is shared by all instances and persists across scene loads; Kulou decrements
	/// it on death.
	/// </summary>
	[HideInInspector]
	public static int
		enemyNum;

	[HideInInspector]
	public static bool
		isHaveEnemy; //存在怪物的实例时为true

	private Vector2
		position1,
		position2,
		position3,
		position4,
		position5,
		position6;

	private bool
		isCreated; //本场景已生成过怪物时为true

	void Awake() {
		position4 = new Vector2(-5f, 1f);
		position1 = new Vector2(0f, 1f);
		position2 = new Vector2(5f, 1f);
		position3 = new Vector2(10f, 1f);
		position5 = new Vector2(20f, 1f);
		position6 = new Vector2(15f, 1f);
	}

	void Update() {
	}

	private void createEnemy() {
		//出生时生成新的怪物
		enemyNum = 6;
		isHaveEnemy = true;
		isCreated = true;
		Instantiate(enemy, position1, Quaternion.identity);
		Instantiate(enemy, position2, Quaternion.identity);
		Instantiate(enemy, position3, Quaternion.identity);
		Instantiate(enemy, position4, Quaternion.identity);
		Instantiate(enemy, position5, Quaternion.identity);
		Instantiate(enemy, position6, Quaternion.identity);
		CancelInvoke();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		// Only the first entry spawns the six, so enemyNum keeps counting the live ones.
		if (other.gameObject.tag == "Player" && !isCreated) {
			createEnemy();
		}
	}
}
