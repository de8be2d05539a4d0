/*
 * Destroys its own object 0.8 seconds after Start.
 */
using UnityEngine;

public class JinbiStart : MonoBehaviour
{
    void Start() {
        Invoke("Destroy", 0.8f);
    }

    void Update() {
        
    }

    private void Destroy() {
        Destroy(gameObject);
    }
}
