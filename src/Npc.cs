/*
 * A base NPC that shows its talk button while the hero is within 2 units horizontally and hides it
 * otherwise. Subclasses hook in through ChildAwake and ChildUpdate, which run after the base work.
 */
using UnityEngine;

public class Npc : MonoBehaviour
{
    private Transform player;
    public GameObject sayButton;

    private void Awake()
    {
        player = GameObject.Find("hero").transform;
        ChildAwake();
    }

    // Update is called once per frame
    void Update()
    {
        if (Mathf.Abs(player.position.x - transform.position.x) > 2)
        {
            sayButton.SetActive(false);
        }
        else
        {
            sayButton.SetActive(true);
        }
        ChildUpdate();
    }

    protected virtual void ChildUpdate()
    {

    }

    protected virtual void ChildAwake()
    {

    }


}
