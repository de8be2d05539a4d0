/*
 * Two static lists hold bag and worn equips for the whole session. Adding only appends, and Bag
 * removes entries from the lists directly.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BagData
{
    // 背包栏
    public static List<Equip> bagEquips = new List<Equip>();
    // 身上装备栏
    public static List<Equip> bodyEquips=new List<Equip>();
    // 添加背包装备
    public static void AddBagEquip(Equip equip)
    {
        bagEquips.Add(equip);
    }
    // 添加身上装备
    public static void AddBodyEquip(Equip equip)
    {
        bodyEquips.Add(equip);
    }
}
