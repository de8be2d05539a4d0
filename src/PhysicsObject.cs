/*
 * Moves a body each fixed step by casting it first along x and then along y, stopping each move a
 * shell's width short of the nearest hit. Update clears targetVelocity and lets ComputeVelocity
 * set it. FixedUpdate adds gravity to the kept vertical velocity, takes x from targetVelocity,
 * moves, then calls ChildFixedUpdate.
 */
using UnityEngine;

/// <summary>
/// Base of the hero, the enemies and the coins: gravity and movement through Rigidbody2D.Cast.
/// Subclasses set targetVelocity in ComputeVelocity and hook in through ChildStart and
/// ChildFixedUpdate. Awake is left to the subclasses.
/// </summary>
public class PhysicsObject : MonoBehaviour
{
    public float gravityModifier = 1f;

    protected Vector2 targetVelocity;
    protected bool grounded;
    protected Rigidbody2D rb2d;
    protected Vector2 velocity;
    private ContactFilter2D contactFilter;
    private RaycastHit2D[] hitBuffer = new RaycastHit2D[16];

    // 与碰撞面保持的间隙
    protected const float shellRadius = 0.01f;
    private const float minMoveDistance = 0.001f;

    void OnEnable()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        ChildStart();
    }

    protected virtual void ChildStart()
    {
    }

    void Update()
    {
        targetVelocity = Vector2.zero;
        ComputeVelocity();
    }

    protected virtual void ComputeVelocity()
    {
    }

    protected virtual void ChildFixedUpdate()
    {
    }

    void FixedUpdate()
    {
        velocity += gravityModifier * Physics2D.gravity * Time.deltaTime;
        velocity.x = targetVelocity.x;

        // grounded is recomputed every step and is true only if one of this step's casts hit a
        // surface whose normal points up.
        grounded = false;

        Vector2 deltaPosition = velocity * Time.deltaTime;

        // 先水平移动，再竖直移动
        Movement(new Vector2(deltaPosition.x, 0));
        Movement(new Vector2(0, deltaPosition.y));

        ChildFixedUpdate();
    }

    void Movement(Vector2 move)
    {
        float distance = move.magnitude;

        if (distance > minMoveDistance)
        {
            int count = rb2d.Cast(move, contactFilter, hitBuffer, distance + shellRadius);
            for (int i = 0; i < count; i++)
            {
                Vector2 currentNormal = hitBuffer[i].normal;
                // 法线朝上就是站在地面上
                if (currentNormal.y > 0)
                {
                    grounded = true;
                }

                // 去掉撞向表面的那部分速度（落地、撞到顶）
                float projection = Vector2.Dot(velocity, currentNormal);
                // A fall at (0, -5) onto a floor with normal (0, 1) gives a projection of -5, so
                // velocity becomes (0, 0) and gravity builds again from rest.
                if (projection < 0)
                {
                    velocity = velocity - projection * currentNormal;
                }

                float modifiedDistance = hitBuffer[i].distance - shellRadius;
                // Keeps the shortest allowed distance: a move of 0.1 with a hit at 0.05 moves
                // 0.04.
                distance = modifiedDistance < distance ? modifiedDistance : distance;
            }
        }

        rb2d.position = rb2d.position + move.normalized * distance;
    }
}
