using UnityEngine;

public class Dart : MonoBehaviour
{
    public Rigidbody2D rb;
    // 力度
    public float force;
    private bool canRotate=true;

    // Start is called before the first frame update
    void Start()
    {       
        rb = GetComponent<Rigidbody2D>();
        // Data.direction scales both this launch impulse and the spin, so its sign sets travel and
        // spin direction.
        rb.AddForce(new Vector2(Data.direction*force,0));
    }

    // Update is called once per frame
    void Update()
    {
        if(canRotate)
        {
            // Turns 20 degrees per frame, so spin speed follows frame rate. It stops after the
            // first trigger or collision.
            transform.Rotate(Data.direction*Vector3.back*20);
        }    
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        canRotate=false;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        canRotate=false;
    }

}
