using UnityEngine;

public class MyEquip : MonoBehaviour
{

    public int equip_id;
    public Bag bag;
    
    /// <summary>
    /// 爬墙物品，4蝴蝶，3火焰卷轴，2翅膀，1破损钉子，0完整钉子
    /// </summary>

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Once the item is in the bag or worn, the pickup removes itself, so a collected item does
        // not stay in the scene.
        if (Data.HaveBagEquip(equip_id) || Data.HaveEquip(equip_id))
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matches the player by the object name "hero", not by tag.
        if (collision.gameObject.name == "hero")
        {
            bag.AddBagEquip(equip_id);
            Destroy(this.gameObject);
        }
    }

}
