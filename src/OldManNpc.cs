/*
 * Chooses which of two talk buttons to show from story progress. Beyond 2 units horizontally both
 * stay hidden; within range, saved plot 2 shows the second button and any other plot shows the
 * first.
 */
using UnityEngine;

public class OldManNpc : MonoBehaviour
{
    private Transform player;
    public GameObject sayButton1;
    public GameObject sayButton2;
    SaveGame saveGame;

    private void Awake()
    {
        player = GameObject.Find("hero").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The saved plot is read from PlayerPrefs every frame, so a plot change takes effect at
        // once.
        int plot = SaveGame.GetPlot();
        if (Mathf.Abs(player.position.x - transform.position.x) > 2)
        {
            sayButton1.SetActive(false);
            sayButton2.SetActive(false);
        }
        else
        {
            if (plot == 2)
            {
                sayButton1.SetActive(false);
                sayButton2.SetActive(true);
            }
            else
            {
                sayButton2.SetActive(false);
                sayButton1.SetActive(true);
            }
        }
    }

}
