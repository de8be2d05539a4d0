/*
 * Walks a sprite back and forth at 0.5 units per second. It reverses every 401 frames by flipping
 * the sprite, so the turn time depends on the frame rate.
 */
using UnityEngine;

public class dog : MonoBehaviour
{
    private int num;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        num++;
        if (num>400)
        {
            num = 0;
            spriteRenderer.flipX = !spriteRenderer.flipX; 
        }
        // flipX also sets the walking direction: flipped walks right, unflipped walks left.
        if (spriteRenderer.flipX)
        {
            transform.Translate(Vector2.right * Time.deltaTime / 2);
        }
        else
        {
            transform.Translate(Vector2.left * Time.deltaTime / 2);
        }
    }
}
