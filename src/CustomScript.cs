/*
 * Writes log messages from a plain method and from a coroutine that waits timeToWait seconds
 * between its two messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomScript : MonoBehaviour
{
    public string myString = "";
 
    public float timeToWait = 5f;

    public void MyFunction()
    {
        Debug.Log("Called my function");
    }

    public IEnumerator MyCoroutine()
    {
        Debug.Log("Called my coroutine");
        yield return new WaitForSeconds(timeToWait);
        Debug.Log("Coroutine finished");
    }
}
