/*
 * A shared base class for every test class. Its constructor puts the engine, PlayerPrefs,
 * Advertisement and the game's static data back to their starting values. Its helpers build scene
 * objects, colliders, bodies, animators, prefabs and complete enemies for the tests to fill in.
 * Make underlies Ground, Trigger, Hero and Foe, while Prefab, Box and Body underlie the coin,
 * effect and enemy builders. Run, Tap, Count, Scene and IsIn drive time and read back the results.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The tests share the engine stand-in's static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean world and builds the objects its scene would hold: an object is
/// made inactive, given its components and fields, then shown, so that Awake sees the fields.
/// </summary>
public abstract class World
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this reset runs before every one: bleed goes
    /// back to 5 and direction to 1, and the rest of the statics go to 0, null, default or empty.
    /// </summary>
    protected World()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Advertisement.Reset();
        Data.levelNum = null;
        Data.bleed = 5;
        Data.magic = Data.money = Data.gemstone = Data.dieBoss = 0;
        Data.heroX = Data.heroY = 0;
        Data.direction = 1;
        Data.revivepPosition = Vector2.zero;
        BagData.bagEquips.Clear();
        BagData.bodyEquips.Clear();
        PlayerPlatformerController.isAttack = false;
        PlayerPlatformerController.animatorInfo = default;
        Leve1_CreateEnemy.enemyNum = 0;
        Leve1_CreateEnemy.isHaveEnemy = false;
    }

    /// <summary>
    /// The tag is set before the object is turned off, and the position is set while it is
    /// inactive.
    /// </summary>
    protected static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.SetActive(false);
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// Returns the component it was given, so builders can end with return Show(x).
    /// </summary>
    protected static T Show<T>(T component) where T : Component
    {
        component.gameObject.SetActive(true);
        return component;
    }

    protected static GameObject Show(GameObject made)
    {
        made.SetActive(true);
        return made;
    }

    /// <summary>
    /// A child follows its parent's active state, so it needs no Show of its own.
    /// </summary>
    protected static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }

    /// <summary>
    /// Only the tag is set here; callers add the prefab's components.
    /// </summary>
    protected static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.tag = tag;
        return prefab;
    }

    protected static BoxCollider2D Box(GameObject target, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = target.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    protected static Rigidbody2D Body(GameObject target, bool kinematic = true)
    {
        Rigidbody2D body = target.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        return body;
    }

    protected static Animator Animated(GameObject target, string entryState = "idle")
    {
        Animator animator = target.AddComponent<Animator>();
        animator.entryState = entryState;
        return animator;
    }

    /// <summary>
    /// top is the upper edge: Ground(0, -2, 40) with height 1 is centred at y -2.5 and spans x -20
    /// to 20; the tag is also used as the name.
    /// </summary>
    protected static GameObject Ground(float x, float top, float width, float height = 1, string tag = "ground")
    {
        GameObject ground = Make(tag, x, top - height / 2, tag);
        Box(ground, width, height);
        ground.SetActive(true);
        return ground;
    }

    /// <summary>
    /// The tag also serves as the name, so GameObject.Find and tag checks both see the zone; it
    /// stays inactive for the caller to fill and show.
    /// </summary>
    protected static GameObject Trigger(string tag, float x, float y, float width = 1, float height = 1)
    {
        GameObject zone = Make(tag, x, y, tag);
        Box(zone, width, height, true);
        return zone;
    }

    /// <summary>The hero as Level1 holds it. Its Start moves it to Data.heroX and heroY, so a
    /// place given here goes there too; with none it goes where Data says.</summary>
    protected static PlayerPlatformerController Hero(float x = 0, float y = 0)
    {
        // Only a nonzero place is copied into Data, so Hero(0, 0) and Hero() both leave Data's
        // place unchanged.
        if (x != 0 || y != 0)
        {
            Data.heroX = x;
            Data.heroY = y;
        }
        GameObject hero = Make("hero", x, y, "Player");
        Body(hero);
        Box(hero, 0.6f, 1);
        hero.AddComponent<SpriteRenderer>();
        // The attack clip is 0.3 seconds long.
        Animated(hero, "stand").AddClip("attack", 0.3f, true);
        hero.AddComponent<AudioSource>();
        PlayerPlatformerController controller = hero.AddComponent<PlayerPlatformerController>();
        // Five bleed objects, named bleed0 to bleed4.
        controller.bleeds = Enumerable.Range(0, 5).Select(i => new GameObject("bleed" + i)).ToArray();
        controller.chenTu = Prefab("chenTu");
        controller.climpWallYanwu = Prefab("smoke");
        controller.climpWallYanwu.AddComponent<ClimpWallYanwu>();
        return Show(controller);
    }

    protected static ParticleSystem Particles(string name) => Prefab(name).AddComponent<ParticleSystem>();

    protected static GameObject CoinPrefab(int type = 1)
    {
        // Type 1 uses the prefab name jinbi and any other type uses gem; each coin gets a solid
        // 0.2 box and a larger 0.5 trigger box.
        GameObject coin = Prefab(type == 1 ? "jinbi" : "gem");
        Body(coin);
        Box(coin, 0.2f, 0.2f);
        Box(coin, 0.5f, 0.5f, true);
        Jinbi jinbi = coin.AddComponent<Jinbi>();
        jinbi.type = type;
        jinbi.GameObject = Prefab("pickup");
        jinbi.GameObject.AddComponent<JinbiStart>();
        return coin;
    }

    protected static GameObject EffectPrefab()
    {
        GameObject effect = Prefab("attackEffects");
        effect.AddComponent<AttackEffects>();
        return effect;
    }

    /// <summary>An enemy on the Enemy base with its AttackCheck child and its drops; shown by the caller.</summary>
    protected static T Foe<T>(float x, float y, int blood = 3) where T : Enemy
    {
        // The enemy is left inactive so the caller can change fields before showing it.
        GameObject foe = Make("enemy", x, y, "Enemy");
        Body(foe);
        Box(foe, 0.8f, 1);
        Animated(foe, "walk");
        T enemy = foe.AddComponent<T>();
        enemy.attackCheck = Child(foe, "AttackCheck").AddComponent<AttackCheck>();
        enemy.Blood = blood;
        enemy.gravity = 1;
        enemy.die_blood = Particles("die_blood");
        enemy.attack_blood = Particles("attack_blood");
        enemy.attackEffects = EffectPrefab();
        enemy.jinbi = CoinPrefab();
        return enemy;
    }

    /// <summary>A Kulou with its AttackCheck child and its drops, on a scene object or a prefab.</summary>
    protected static Kulou KulouOn(GameObject body, int blood = 1)
    {
        Body(body);
        Box(body, 0.8f, 1);
        Animated(body, "kulou_walk");
        Kulou kulou = body.AddComponent<Kulou>();
        kulou.attackCheck = Child(body, "AttackCheck").AddComponent<AttackCheck>();
        kulou.Blood = blood;
        kulou.attackField = 3;
        kulou.die_blood = Particles("die_blood");
        kulou.attack_blood = Particles("attack_blood");
        kulou.attackEffects = EffectPrefab();
        kulou.jinbi = CoinPrefab();
        // Equal minimum and maximum fix the coin count at 2.
        kulou.minJinbiNum = kulou.maxJinbiNum = 2;
        return kulou;
    }

    protected static void Wear(int id) => BagData.bodyEquips.Add(new Equip { id = id });

    protected static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>
    /// The key is held for one 1/60-second frame and then released.
    /// </summary>
    protected static void Tap(string key)
    {
        Input.Press(key);
        Engine.Frame(1f / 60);
        Input.Release(key);
    }

    /// <summary>
    /// Counts every Transform with exactly this name, so copies are matched by their full name,
    /// including the (Clone) suffix.
    /// </summary>
    protected static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>
    /// Reads layer 0 of the Animator on the component's own object.
    /// </summary>
    protected static bool IsIn(Component component, string state)
        => component.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
}
