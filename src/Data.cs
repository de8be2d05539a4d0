/*
 * Holds the hero's run-time state as static fields that every scene and script reads and writes:
 * health, magic, money, gemstones, a pending spawn position, facing and the respawn point. The two
 * lookups scan the worn or the bagged equipment list in order and return true as soon as any entry
 * has the given id, so an empty list gives false.
 */
using UnityEngine;

public static class Data
{
    public static string levelNum;
    public static int bleed = 5;
    public static int magic = 0;
    public static int money = 0;
    /// <summary>
    /// When either heroX or heroY is nonzero, PlayerPlatformerController moves the hero to that
    /// position as it starts.
    /// </summary>
    public static float heroX = 0;
    public static float heroY = 0;
    /// <summary>
    /// Holds 1 or -1. The controller negates it each time the sprite turns, and -1 makes the hero
    /// start the next scene with its sprite flipped.
    /// </summary>
    public static int direction = 1;
    public static Vector2 revivepPosition;

    /// <summary>
    /// 身上是否穿戴一个指定id的装备
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool HaveEquip(int id)
    {
        for (int i = 0; i < BagData.bodyEquips.Count; i++ )
        {
            if (BagData.bodyEquips[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 包裹中是否拥有一个指定id的装备
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool HaveBagEquip(int id)
    {
        for (int i = 0; i < BagData.bagEquips.Count; i++)
        {
            if (BagData.bagEquips[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 宝石数
    /// </summary>
    public static int gemstone = 0;

    /// <summary>
    /// 死亡boss数
    /// </summary>
    public static int dieBoss = 0;
}
