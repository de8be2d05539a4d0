/*
 * Destroys its object once the Animator's layer 0 state named fireBallBlast has played past one
 * full cycle, that is, normalizedTime above 1.
 */
using UnityEngine;

public class FireballBlast : MonoBehaviour
{
	private Animator
		animation;

	void Start()
	{
		animation = gameObject.GetComponent<Animator>();
	}

	void Update()
	{
		AnimatorStateInfo animatorState = animation.GetCurrentAnimatorStateInfo(0);
		if(animatorState.normalizedTime > 1.0f && animatorState.IsName("fireBallBlast")) {
			Destroy(gameObject);
		}
	}
}
