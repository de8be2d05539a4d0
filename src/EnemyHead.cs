using UnityEngine;

/// <summary>
/// Front sensor: headToWall is set while overlapping a "ground" collider; leaving any ground
/// collider clears it.
/// </summary>
public class EnemyHead : MonoBehaviour
{

    [HideInInspector]
    public bool headToWall = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "ground")
        {
            headToWall = true;
        } 
    }


    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "ground")
        {
            headToWall = true;
        }


    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "ground")
        {
            headToWall = false;
        }
    }
}
