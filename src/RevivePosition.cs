using UnityEngine;

public class RevivePosition : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// A collider tagged Player entering sets the point that water and revival return the hero to.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Data.revivepPosition = this.transform.position;
        }
    }
}
