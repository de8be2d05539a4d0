/*
 * A plain snapshot of the hero's saved values, which SaveGame writes and reads.
 */
using UnityEngine;

public class HeroData
{
    public float x = 0;
    public float y = 0;
    public string level = "Level1";
    public int money = 0;
    public int gemstone = 0;
    public int bleed = 0;
    public int magic = 0;
}
