/*
 * A trigger that, while the hero stays inside facing the way Flip allows, starts both transition
 * animators; after one second it stores x, y and levelName in Data and loads that scene. Update
 * deactivates the object whenever SaveGame.GetPlot() returns 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/*进入新场景*/
public class GoToNewLevel : MonoBehaviour {
	public float
		x,
		y;

	public string
		levelName;

	public bool
		Flip;

	private SpriteRenderer
		spriteRenderer;

	public Animator
		animator1,
		animator2;

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.flipX = Flip;
		new SaveGame();
		
	}

	void Update() {
		if (SaveGame.GetPlot() != 0) {
			gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}
	}

	public void SetActive(bool b) {
		gameObject.SetActive(b);
	}

	void OnTriggerEnter2D(Collider2D collision) {
		
	}

	void OnTriggerStay2D(Collider2D collision) {
		if (collision.gameObject.tag == "Player") {
			// Unflipped, it accepts Data.direction 1; flipped, it accepts -1.
			if ((!Flip && Data.direction == 1) || (Flip && Data.direction == -1)) {
				#region 转场动画
				animator1.SetBool("state", true);
				animator2.SetBool("state", true);
				// Runs every frame while the hero stays inside; only one Goto is queued.
				if (!IsInvoking("Goto")) {
					Invoke("Goto", 1f);
				}
				#endregion
			}
		}
		
	}

	/*进入新场景*/
	void Goto() {
		Data.heroX = x;
		Data.heroY = y;
		Data.levelNum = levelName;
		SceneManager.LoadScene(levelName);
	}
}
