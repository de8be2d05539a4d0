/*
 * Draws the magic bar, and shows the fireball controls only while item 3 is worn or in the bag.
 * The bar is magicLength times 2.06 pixels wide and 22 high. Each FixedUpdate tick moves
 * magicLength one step toward Data.magic, so a change in magic slides the bar instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicUi : MonoBehaviour
{
    public Image magicImage;
    public GameObject FireBallButton;

    float one = 0;
    int magicLength;

    // Start is called before the first frame update
    void Start()
    {
        one = 2.06f;
        magicLength = Data.magic;
        magicImage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(magicLength * one, 22);
        FireBallButton = GameObject.Find("Button_fireball");
    }

    // Update is called once per frame
    void Update()
    {
        // This is checked every frame, so picking up or losing item 3 shows or hides the button
        // and every child of this object together.
        if (Data.HaveEquip(3) || Data.HaveBagEquip(3))
        {
            FireBallButton.SetActive(true);
            foreach (Transform myTransform in transform)
            {
                myTransform.gameObject.SetActive(true);
            }
        }
        else
        {
            FireBallButton.SetActive(false);
            foreach (Transform myTransform in transform)
            {
                myTransform.gameObject.SetActive(false);
            }
        }

    }

    private void FixedUpdate()
    {
        // For example, with magicLength 10 and Data.magic 7 it takes three ticks, and the widths
        // go 18.54, 16.48, 14.42.
        if (magicLength != Data.magic)
        {
            if (magicLength > Data.magic)
            {
                magicLength = magicLength - 1;
            }
            else if (magicLength < Data.magic)
            {
                magicLength = magicLength + 1;
            }
            magicImage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(magicLength * one, 22);
        }
    }
}
