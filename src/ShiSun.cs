/*
 * A falling trap: when the hero is within one unit horizontally and below it by less than y, it
 * plays shisun once and turns on gravity 0.1 s later. On hitting ground it stops, drops its tag,
 * and after 2 s blinks for 2 s before destroying itself.
 */
using UnityEngine;

/*陷阱：石损*/
public class ShiSun : MonoBehaviour {
	private Transform
		player;

	private int
		num; //计数器

	protected Rigidbody2D
		rb2d;

	private Animator
		animator;

	private SpriteRenderer
		spriteRenderer;

	public float
		Gravity = 3.5f;

	public int
		y;

	//闪烁
	private float
		calTime;
	private bool
		isFlash;

	void OnEnable() {
		rb2d = GetComponent<Rigidbody2D>();
	}

	void Start() {
		
	}

	void Awake() {
		animator = GetComponent<Animator>();
		player = GameObject.Find("hero").transform;
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void FixedUpdate() {
		//玩家进入指定范围内则下落
		if (Mathf.Abs(transform.position.x - player.position.x) <= 1 && transform.position.y - player.position.y < y && transform.position.y > player.position.y) {
			// num makes the trigger one-shot; nothing resets it.
			if (num == 0) {
				num++;
				animator.Play("shisun");
				Invoke("Down", 0.1f);
			}
		} else {
			animator.Play("null");
		}
		
		if (isFlash) {
			Flash();
		}
	}

	void Down() {
		animator.Play("null");
		rb2d.gravityScale = 3.5f;
	}

	void Flash() {
		calTime++;
		// While blinking, the sprite hides on every 15th physics step, e.g. at calTime 15, 30 and
		// 45.
		if (calTime % 15 > 0) {
			spriteRenderer.enabled = true;
		} else {
			spriteRenderer.enabled = false;
		}
		
	}

	void StartFlash() {
		isFlash = true;
		Invoke("Destroy", 2f);
	}

	void Destroy() {
		Destroy(gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == "ground") {			
			rb2d.velocity = Vector2.zero;
			rb2d.gravityScale = 0f;
			tag = "Untagged";
			Invoke("StartFlash", 2f);
		}
	}
}
