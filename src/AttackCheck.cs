/*
 * Each frame measures the distance and angle from the hero to this object and sets isAttacked when
 * the object lies inside the hero's attack sector. Enemy classes poll isAttacked together with the
 * hero's attack flag to decide whether a swing lands.
 */
using UnityEngine;

public class AttackCheck : MonoBehaviour
{

    [HideInInspector]
    public Transform player;

    [HideInInspector]
    public bool isAttacked;

    [HideInInspector]
    public float distance;

    public float SkillDiatance = 1f;

    public float SkillJiaodu = 60f;

    [HideInInspector]
    public float jiajiao;

    private void Awake()
    {
        player = GameObject.Find("hero").transform;
    }


    // Update is called once per frame
    void Update()
    {
        distance = Vector2.Distance(transform.position, player.position); // 获得距离

        // Data.direction scales the offset, so a negative value turns it by 180° and points the
        // sector at the hero's other side.
        Vector2 v2 = (transform.position - player.position) * Data.direction;

        jiajiao = Mathf.Atan2(v2.y, v2.x) * (180 / Mathf.PI);

        // Atan2 returns -180..180; adding 360 keeps the angle in [0, 360), so -30 becomes 330.
        if (jiajiao < 0)
        {
            jiajiao = 360 + jiajiao;
        }

        Attacked();

    }

    private void Attacked()
    {
        if (distance < SkillDiatance)
        {
            // The sector is centred on 0°, so with SkillJiaodu 60 the angles 0–60 and 300–360
            // count: 330 passes, 90 does not.
            if (jiajiao <= SkillJiaodu || jiajiao >= (360 - SkillJiaodu))
            {
                isAttacked = true;
            }
            else
            {
                isAttacked = false;
            }
        }
        else
        {
            isAttacked = false;
        }
    }
}
