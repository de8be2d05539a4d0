/*
 * Holds one item's data: a catalogue id, name, description, slot index in the bag or body row,
 * worn state (0 or 1) and icon.
 */
using UnityEngine;

// 关于装备栏类的编写
[System.Serializable]
public class Equip
{
    public enum EquipType
    {
        PEN,
        PICKAXE,
        FLY_SHOES,
        ENERGY_SWORD
    }
    public enum EquipeState
    {
        wear=1,
        noWear=0
    }
    // 编号
    public int id;
    // 名字
    public string name;
    // 说明
    public string describe;
    // 位置
    public int position;
    // 装备状态，穿戴装备状态，或者是卸下装备状态
    public int state;
    // 装备图片
    public Sprite sprite;
}
