/*
 * An NPC that exists only at plot 0. It disappears once the level reports enemies and their count
 * reaches zero.
 */
using UnityEngine;

public class xiaohongNpc : Npc
{

    protected override void ChildAwake()
    {
        if (SaveGame.GetPlot() != 0)
        {
            Destroy(this.gameObject);
        }
    }

    protected override void ChildUpdate()
    {
        if (Leve1_CreateEnemy.isHaveEnemy)
        {
            if (Leve1_CreateEnemy.enemyNum == 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
