/*
 * Checks coin motion and pickup and the gold stone that drops coins. The first test samples a
 * coin's height every frame to find its bounce peaks, then lowers the hero onto it and reads Data
 * and the canvas texts. The stone tests hit with hero.attack and count with Coins, which adds
 * loose type 1 Jinbi objects to Data.money so a coin counts the same before and after pickup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoinTests : World
{
    [Fact]
    public void ACoinBouncesLowerEachLandingRestsAndIsPickedUpIntoTheCanvas()
    {
        Ground(0, -2, 40);
        DataCanvas canvas = Make("DataCanvas").AddComponent<DataCanvas>();
        canvas.gold_text = new GameObject("gold").AddComponent<Text>();
        canvas.gemstone_text = new GameObject("gems").AddComponent<Text>();
        Show(canvas);
        Transform coin = Object.Instantiate(CoinPrefab(), new Vector3(0, -1.5f, 0), Quaternion.identity).transform;
        List<float> peaks = new List<float>();
        float last = coin.position.y;
        bool rising = true;
        // A peak is recorded when the coin was rising and the new height is lower; 600 frames at
        // 1/60 s give ten seconds to settle.
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame(1f / 60);
            if (rising && coin.position.y < last) peaks.Add(last);
            rising = coin.position.y > last;
            last = coin.position.y;
        }
        Assert.True(peaks.Count >= 2);
        // Pairs each peak with the next, so every bounce must top out below the one before.
        Assert.True(peaks.Zip(peaks.Skip(1), (a, b) => b < a).All(lower => lower));
        // The coin must rest at -1.89 and still be there half a second later.
        Assert.Equal(-1.89f, coin.position.y, 2);
        Run(0.5f);
        Assert.Equal(-1.89f, coin.position.y, 2);

        Hero(coin.position.x, 0);
        Run(0.5f);
        Assert.Equal(1, Data.money);
        // The coin is gone and a pickup effect shows; the effect itself is gone 0.8 s later.
        Assert.Null(GameObject.Find("jinbi(Clone)"));
        Assert.NotNull(GameObject.Find("pickup(Clone)"));
        Assert.Equal("1", canvas.gold_text.text);
        Run(0.8f);
        Assert.Null(GameObject.Find("pickup(Clone)"));

        // A type 2 coin made at the hero's own position is taken at once, raising Data.gemstone to
        // 1.
        Object.Instantiate(CoinPrefab(2), GameObject.Find("hero").transform.position, Quaternion.identity);
        Run(0.1f);
        Assert.Equal(1, Data.gemstone);
        Assert.Equal("1", canvas.gemstone_text.text);
    }

    static int Coins() => Object.FindObjectsOfType<Jinbi>().Count(j => j.type == 1) + Data.money;

    [Fact]
    public void EachHitOnAGoldStoneDropsACoinAndTheFourthBreaksIt()
    {
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        GoldStone stone = Make("goldStone", 1.5f, -1.5f).AddComponent<GoldStone>();
        stone.jinbi = CoinPrefab();
        stone.gemstone = CoinPrefab(2);
        stone.attackStone = Prefab("attackStone");
        stone.haveGemstone = true;
        Show(stone);
        Run(0.5f);
        // Each of the first three hits adds exactly one coin.
        for (int hit = 1; hit <= 3; hit++)
        {
            hero.attack();
            Run(0.4f);
            Assert.Equal(hit, Coins());
        }
        Assert.NotNull(GameObject.Find("goldStone"));
        hero.attack();
        Run(0.1f);
        Assert.Null(GameObject.Find("goldStone"));
        // The breaking fourth hit leaves six to eight coins in all, so it adds three to five, plus
        // exactly one type 2 coin since haveGemstone is set.
        Assert.InRange(Coins(), 6, 8);
        Assert.Equal(1, Object.FindObjectsOfType<Jinbi>().Count(j => j.type == 2) + Data.gemstone);
    }

    [Fact]
    public void AGoldStoneBehindTheHeroIsNotHit()
    {
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(0, 0);
        // At -1.5 the stone is behind the hero, which faces right by default, so the hit drops
        // nothing.
        GoldStone stone = Make("goldStone", -1.5f, -1.5f).AddComponent<GoldStone>();
        stone.jinbi = CoinPrefab();
        Show(stone);
        Run(0.5f);
        hero.attack();
        Run(0.4f);
        Assert.Equal(0, Coins());
    }
}
