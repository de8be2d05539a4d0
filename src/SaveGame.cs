/*
 * Stores progress in PlayerPrefs: the story step, the count of defeated bosses, hero stats,
 * position and both equipment lists. SetHeroData writes the stats, one JSON string per item under
 * indexed keys, and the item counts. GetHeroData reads all of this back into Data and appends the
 * items to BagData's lists. InitHeroData writes the stats with the position at zero and leaves the
 * equipment keys as they are.
 */
using System.Collections.Generic;
using UnityEngine;


public class SaveGame : MonoBehaviour
{

    private class BagEquips
    {
        public List<Equip> bagEquips = new List<Equip>();
        public List<Equip> bodyEquips = new List<Equip>();
    }

    /// <summary>
    /// 存储剧情
    /// </summary>
    /// <param name="num"></param>
    public static void SetPlot(int num)
    {
        PlayerPrefs.SetInt("plot", num);
    }

    /// <summary>
    /// 获取剧情
    /// </summary>
    /// <returns></returns>
    public static int GetPlot()
    {
        // A game with nothing saved reads as plot 0.
        return PlayerPrefs.GetInt("plot", 0);
    }


    /// <summary>
    /// 存储死亡的boss
    /// </summary>
    /// <param name="num"></param>
    public static void SetDieBoss(int num)
    {
        PlayerPrefs.SetInt("die_boss", num);
    }

    /// <summary>
    /// 获取死亡的boss
    /// </summary>
    /// <returns></returns>
    public static int GetDieBoss()
    {
        // Reads as 0 when no boss count has been saved.
        return PlayerPrefs.GetInt("die_boss", 0);
    }

    /// <summary>
    /// 存储英雄数据 ，包裹物品
    /// </summary>
    public static void SetHeroData()
    {
        // The position comes from the scene object named hero, so that object must exist when
        // saving.
        Transform transform = GameObject.Find("hero").transform;
        HeroData heroData = new HeroData
        {
            x = transform.position.x,
            y = transform.position.y,
            level = Data.levelNum,
            money = Data.money,
            gemstone = Data.gemstone,
            bleed = Data.bleed,
            magic = Data.magic
        };
        PlayerPrefs.SetFloat("x", heroData.x);
        PlayerPrefs.SetFloat("y", heroData.y);
        PlayerPrefs.SetString("level", heroData.level);
        PlayerPrefs.SetInt("money", heroData.money);
        PlayerPrefs.SetInt("gemstone", heroData.gemstone);
        PlayerPrefs.SetInt("bleed", heroData.bleed);
        PlayerPrefs.SetInt("magic", heroData.magic);
        // The counts tell the loader how many indexed keys to read back. Keys left from a longer
        // earlier list stay stored but are not read.
        PlayerPrefs.SetInt("bagEquipNum", BagData.bagEquips.Count);
        PlayerPrefs.SetInt("bodyEquipNum", BagData.bodyEquips.Count);
        for (int i = 0; i < BagData.bagEquips.Count; i++)
        {
            // Each item becomes a JSON string under bagEquip0, bagEquip1 and so on.
            PlayerPrefs.SetString("bagEquip" + i, JsonUtility.ToJson(BagData.bagEquips[i]));
        }
        for (int i = 0; i < BagData.bodyEquips.Count; i++)
        {
            PlayerPrefs.SetString("bodyEquip" + i, JsonUtility.ToJson(BagData.bodyEquips[i]));
        }
    }

    /// <summary>
    /// 初始化英雄数据
    /// </summary>
    public static void InitHeroData()
    {
        HeroData heroData = new HeroData
        {
            x = 0,
            y = 0,
            level = Data.levelNum,
            money = Data.money,
            gemstone = Data.gemstone,
            bleed = Data.bleed,
            magic = Data.magic
        };
        // A saved position of 0,0 makes PlayerPlatformerController keep the scene's own spawn
        // point after loading.
        PlayerPrefs.SetFloat("x", heroData.x);
        PlayerPrefs.SetFloat("y", heroData.y);
        PlayerPrefs.SetString("level", heroData.level);
        PlayerPrefs.SetInt("money", heroData.money);
        PlayerPrefs.SetInt("gemstone", heroData.gemstone);
        PlayerPrefs.SetInt("bleed", heroData.bleed);
        PlayerPrefs.SetInt("magic", heroData.magic);
    }

    /// <summary>
    /// 获取玩家数据
    /// </summary>
    /// <returns></returns>
    public static HeroData GetHeroData()
    {
        // Missing keys fall back to defaults: 5 for health and 0 for the numbers. level has no
        // explicit default.
        HeroData heroData = new HeroData
        {
            x = PlayerPrefs.GetFloat("x", 0),
            y = PlayerPrefs.GetFloat("y", 0),
            level = PlayerPrefs.GetString("level"),
            money = PlayerPrefs.GetInt("money", 0),
            gemstone = PlayerPrefs.GetInt("gemstone", 0),
            bleed = PlayerPrefs.GetInt("bleed", 5),
            magic = PlayerPrefs.GetInt("magic", 0)
        };
        // Loaded values are written straight into Data, so this call also restores the live game
        // state.
        Data.bleed = heroData.bleed;
        Data.magic = heroData.magic;
        Data.levelNum = heroData.level;
        Data.money = heroData.money;
        Data.heroX = heroData.x;
        Data.heroY = heroData.y;
        Data.gemstone = heroData.gemstone;
        Data.dieBoss = SaveGame.GetDieBoss();
        // Items are added to whatever the lists already hold. For example, bagEquipNum 2 reads
        // bagEquip0 and bagEquip1.
        for (int i = 0; i < PlayerPrefs.GetInt("bagEquipNum", 0); i++)
        {
            BagData.bagEquips.Add(JsonUtility.FromJson<Equip>(PlayerPrefs.GetString("bagEquip" + i)));
        }
        for (int i = 0; i < PlayerPrefs.GetInt("bodyEquipNum", 0); i++)
        {
            BagData.bodyEquips.Add(JsonUtility.FromJson<Equip>(PlayerPrefs.GetString("bodyEquip" + i)));
        }
        return heroData;
    }



}
