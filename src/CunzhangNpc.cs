/*
 * Shows one of four dialogue buttons for this NPC each frame, or none when the hero is more than 2
 * units away horizontally. In range, plot value 1 picks button 4. Otherwise, when
 * Leve1_CreateEnemy.isHaveEnemy is set, enemyNum 0 picks button 1 and any other value picks button
 * 2. With isHaveEnemy unset it picks button 3.
 */
using UnityEngine;

public class CunzhangNpc : MonoBehaviour
{
    private Transform player;
    public GameObject sayButton1;
    public GameObject sayButton2;
    public GameObject sayButton3;
    public GameObject sayButton4;
    private SaveGame saveGame;

    private void Awake()
    {
        player = GameObject.Find("hero").transform;
    }

    // Update is called once per frame
    void Update()
    {
        int plotNum = SaveGame.GetPlot();
        // Only the x distance counts. A hero 1.5 units to the side shows a button even when far
        // above or below.
        if(Mathf.Abs(player.position.x-transform.position.x)>2)
        {
            sayButton1.SetActive(false);
            sayButton2.SetActive(false);
            sayButton3.SetActive(false);
            sayButton4.SetActive(false);
            return;
        }
        if (plotNum == 1)
        {
            sayButton1.SetActive(false);
            sayButton2.SetActive(false);
            sayButton3.SetActive(false);
            sayButton4.SetActive(true);
            return;
        }
        else if (Leve1_CreateEnemy.isHaveEnemy)
        {
            // Each branch shows its own button and hides the other three, as plot 1 does.
            if (Leve1_CreateEnemy.enemyNum == 0)
            {
                sayButton1.SetActive(true);
                sayButton2.SetActive(false);
                sayButton3.SetActive(false);
                sayButton4.SetActive(false);
                return;
            }
            else
            {
                sayButton1.SetActive(false);
                sayButton2.SetActive(true);
                sayButton3.SetActive(false);
                sayButton4.SetActive(false);
                return;
            }

        }
        else
        {
            sayButton1.SetActive(false);
            sayButton2.SetActive(false);
            sayButton3.SetActive(true);
            sayButton4.SetActive(false);
            return;
        }
    }
}
