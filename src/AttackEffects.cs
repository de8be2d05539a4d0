using UnityEngine;
using System;
public class AttackEffects : MonoBehaviour
{
    private void Awake()
    {
        // Integer Range excludes its max, so the tilt is 10 to 180 degrees in steps of 10.
        transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(1, 19) * 10);
    }
    // Start is called before the first frame update
    void Start()
    {
        // The effect lives for 0.05 seconds.
        Invoke("Destroy", 0.05f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Destroy()
    {
        Destroy(gameObject);
    }

}
