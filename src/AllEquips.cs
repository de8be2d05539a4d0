/*
 * Builds a fixed catalogue of twenty Equip records, with each record's array index equal to its
 * id. Bag creates an instance with new and uses it in two ways. It reads entries by id to copy
 * their fields into a fresh Equip when an item is gained. It also fetches icons for ids above 3.
 * Every entry starts with state 0 and position 0, and Bag only reads catalogue entries and writes
 * to its own copies. Sprites are loaded from Resources by name, so a name with no matching sprite
 * leaves that field null.
 */
using UnityEngine;

public class AllEquips : MonoBehaviour
{
    /// <summary>
    /// Size 20 matches the twenty assignments below. Bag indexes this array with an id, so an id
    /// below 0 or above 19 throws IndexOutOfRangeException.
    /// </summary>
    public Equip[] allEquips = new Equip[20];

    
    /// <summary>
    /// The filling happens in the constructor, not in Awake or Start, so the catalogue is complete
    /// as soon as new AllEquips() returns in Bag.Start.
    /// </summary>
    public AllEquips()
    {
        // 装备0是铅笔
        Equip pen = new Equip
        {
            id = 0,
            name = "铅笔",
            describe = "装备后可以在石头上记录，保存游戏进度。",
            state = 0,      // 没有被穿上
            position = 0,   // 没有被放在装备栏中
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        // 装备1是登山镐
        Equip pick_axe = new Equip
        {
            id = 1,
            name = "登山镐",
            describe = "装备后可以攀登较高的墙壁和山崖。",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pickaxe")
        };
        // 装备2是飞鞋
        Equip fly_shoes = new Equip
        {
            id = 2,
            name = "飞鞋",
            describe = "装备后可以在空中起跳，一共可以跳跃两次",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_fly_shoes")
        };

        // Ids 0 to 3 each have their own sprite, and Bag.GetSprite loads these same four sprite
        // names directly for those ids.
        Equip energy_sword = new Equip()
        {
            id = 3,
            name = "能量剑",
            describe = "装备能量剑后，普通攻击怪物后可以吸取能量",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_energy_sword")
        };

        // Ids 4 to 19 reuse the pen sprite and pen description and differ only in id and name, so
        // every index from 0 to 19 holds an entry.
        Equip pen1 = new Equip()
        {
            id = 4,
            name = "装备4",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen2 = new Equip()
        {
            id = 5,
            name = "装备5",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen3 = new Equip()
        {
            id = 6,
            name = "装备6",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen4 = new Equip()
        {
            id = 7,
            name = "装备7",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen5 = new Equip()
        {
            id = 8,
            name = "装备8",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen6 = new Equip()
        {
            id = 9,
            name = "装备9",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen7 = new Equip()
        {
            id = 10,
            name = "装备10",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen8 = new Equip()
        {
            id = 11,
            name = "装备11",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen9 = new Equip()
        {
            id = 12,
            name = "装备12",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen10 = new Equip()
        {
            id = 13,
            name = "装备13",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen11 = new Equip()
        {
            id = 14,
            name = "装备14",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen12 = new Equip()
        {
            id = 15,
            name = "装备15",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen13 = new Equip()
        {
            id = 16,
            name = "装备16",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen14 = new Equip()
        {
            id = 17,
            name = "装备17",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen15 = new Equip()
        {
            id = 18,
            name = "装备18",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        Equip pen16 = new Equip()
        {
            id = 19,
            name = "装备19",
            describe = "装备后可以在石头上记录，保存游戏进度",
            state = 0,
            position = 0,
            sprite = Resources.Load<Sprite>("equip_pen")
        };
        // 所有装备集合
        allEquips[0] = pen;
        // Each object goes into the slot equal to its id. Keep that match when adding entries,
        // because Bag looks up by id and copies the id from the entry it finds.
        allEquips[1] = pick_axe;
        allEquips[2] = fly_shoes;
        allEquips[3] = energy_sword;
        allEquips[4] = pen1;
        allEquips[5] = pen2;
        allEquips[6] = pen3;
        allEquips[7] = pen4;
        allEquips[8] = pen5;
        allEquips[9] = pen6;
        allEquips[10] = pen7;
        allEquips[11] = pen8;
        allEquips[12] = pen9;
        allEquips[13] = pen10;
        allEquips[14] = pen11;
        allEquips[15] = pen12;
        allEquips[16] = pen13;
        allEquips[17] = pen14;
        allEquips[18] = pen15;
        allEquips[19] = pen16;
    }

    /// <summary>
    /// Empty, so this component does nothing per frame.
    /// </summary>
    private void Update()
    {

    }
}
