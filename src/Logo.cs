/*
 * Loads the Launcher scene 2.5 seconds after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
	void Start() {
		Invoke("StartLaunch", 2.5f);
	}

	void Update() {
		
	}

	void StartLaunch() {
		SceneManager.LoadScene("Launcher");
	}
}
