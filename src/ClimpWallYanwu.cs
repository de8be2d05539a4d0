using UnityEngine;

public class ClimpWallYanwu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes this smoke object half a second after it spawns.
        Invoke("Destroy", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Destroy()
    {
        Destroy(this.gameObject);
    }
}
