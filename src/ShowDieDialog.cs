/*
 * Watches the hero controller every frame. When the hero changes from alive to dead, it opens the
 * revive dialog 0.7 s later; the dialog stays hidden from the start until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowDieDialog : MonoBehaviour
{
    public Animator dieDialogAnimation;
    public GameObject bg_canvas;
    public Text dialogText;
    public PlayerPlatformerController controller;
    private bool died;

    // Start is called before the first frame update
    void Start()
    {
        bg_canvas.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        ShowDialog(controller.isDied);
    }

    public void ShowDialog(bool isDied)
    {
        // Acting only on changes stops the delayed call from being queued again on every frame
        // while the hero is dead.
        if (died != isDied)
        {
            died = isDied;
            if (died)
            {
                Invoke("Dialog", 0.7f);
            }
        }
    }

    void Dialog()
    {
        dieDialogAnimation.Play("die_dialog_in");
        bg_canvas.SetActive(true);
        dialogText.text = "立即复活";
    }

}
