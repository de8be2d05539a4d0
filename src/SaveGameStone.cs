/*
 * A save point. While the player stands in its trigger wearing item 0, a save button is shown.
 * SetSaveGame writes the hero data and boss count, then fades a confirmation text over five
 * seconds. SetPlot lets UI events record story progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveGameStone : MonoBehaviour
{

    /// <summary>
    /// The length of the fade, in seconds.
    /// </summary>
    readonly float DURATION = 5f;
    public Text text;
    bool ifShowDialogText = false;
    float time = 0;
    public Button SaveGameButton;
    bool ShowPenImg = false;

    public void SetPlot(int num)
    {
        SaveGame.SetPlot(num);
    }

    private void Awake()
    {
        text.gameObject.SetActive(false);
        SaveGameButton.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (ifShowDialogText)
        {
            text.gameObject.SetActive(true);

            time += Time.deltaTime;
            // Alpha falls linearly; for example, after 2.5 s Lerp(1, 0, 0.5) gives 0.5.
            float alpha = time / DURATION;
            // After five seconds the text is hidden and the timer is reset for the next save.
            if (time > DURATION)
            {
                text.gameObject.SetActive(false);
                ifShowDialogText = false;
                time = 0;
            }

            Color color = text.color;
            color.a = Mathf.Lerp(1, 0, alpha);
            text.color = color;
        }
    }

    public void SetSaveGame()
    {
        ifShowDialogText = true;
        SaveGame.SetHeroData();
        SaveGame.SetDieBoss(Data.dieBoss);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && Data.HaveEquip(0))
        {
            ShowPenImg = true;
        }
        else if (other.gameObject.tag == "Player")
        {
            ShowPenImg = false;
        }

        // The button follows the flag on every stay call, so putting on item 0 inside the trigger
        // shows it without walking out and back in.
        SaveGameButton.gameObject.SetActive(ShowPenImg);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Entering only raises the flag; the stay handler covers the case where item 0 is not
        // worn.
        if (other.gameObject.tag == "Player" && Data.HaveEquip(0))
        {
            ShowPenImg = true;
        }
        SaveGameButton.gameObject.SetActive(ShowPenImg);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            ShowPenImg = false;
        }
        SaveGameButton.gameObject.SetActive(ShowPenImg);
    }
}
