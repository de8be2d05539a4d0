// The start. There is no Unity and no scene file here: this program does the engine's part. It
// builds each scene in code when it loads, as its scene file would, and plays the logo, the title
// screen's new game, and a short stretch of Level1 with scripted input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// The builders set these when their scene loads. Play reads hero and kulou only while Level1
    /// is the active scene, and both are null before then.
    /// </summary>
    static Launcher launcher;
    static PlayerPlatformerController hero;
    static Kulou kulou;
    /// <summary>
    /// Counts every frame across all Play calls, so the once-a-second report follows total game
    /// time.
    /// </summary>
    static int frames;

    static void Main()
    {
        // Subscribed before the first LoadScene because this handler is what fills each scene with
        // objects; a scene loaded earlier would stay empty.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("Scene " + scene.name + " loads");
            // Logo is added while the object is inactive, and it wakes when SetActive(true)
            // activates the object.
            if (scene.name == "Logo") Build("Logo").AddComponent<Logo>().gameObject.SetActive(true);
            if (scene.name == "Launcher") BuildLauncher();
            if (scene.name == "Level1") BuildLevel1();
        };
        SceneManager.LoadScene("Logo");
        // launcher is assigned only when the Launcher scene loads, so that load has to happen
        // within these three seconds or the next call throws on null.
        Play(3);

        Console.WriteLine("New game");
        launcher.StartNewGame();
        Play(1.5f);

        // Falls onto the ground, walks right and jumps.
        Input.SetAxis("Horizontal", 1);
        Play(0.5f);
        Tap("Jump");
        Play(1.5f);

        // Attacks until the Kulou dies.
        for (int swing = 0; swing < 40 && GameObject.Find("kulou") != null; swing++)
        {
            // Each swing is one frame of j followed by 0.4 s. Find returns null once the kulou
            // object is destroyed or inactive, which ends the loop early, and 40 swings cap it at
            // 16 s.
            Tap("j");
            Play(0.4f);
        }
        Console.WriteLine(GameObject.Find("kulou") == null ? "The Kulou is dead" : "The Kulou still stands");

        // Walks over the coins it dropped, there and back.
        Input.SetAxis("Horizontal", 1);
        Play(2);
        Input.SetAxis("Horizontal", -1);
        Play(3);
        Input.SetAxis("Horizontal", 0);
        Play(1);
        Console.WriteLine("Done: " + Data.money + " coins");
    }

    /// <summary>
    /// Press makes the key down in the single frame run here, and Release makes it up in the frame
    /// after, so a key-down check sees exactly one press.
    /// </summary>
    static void Tap(string key)
    {
        Input.Press(key);
        Play(1f / 60);
        Input.Release(key);
    }

    /// <summary>Runs frames of 1/60 s and prints the hero's state once per second of game time.</summary>
    static void Play(float seconds)
    {
        // The frame count is rounded from the seconds: 1.5 gives 90, 0.4 gives 24 and 1/60 gives
        // 1.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame(1f / 60);
            // Frame 180 prints as 3 s. The report is skipped outside Level1, where hero and kulou
            // are not built.
            if (++frames % 60 == 0 && SceneManager.GetActiveScene().name == "Level1")
            {
                Vector3 at = hero.transform.position;
                Console.WriteLine($"{frames / 60,3} s  hero ({at.x:F2}, {at.y:F2}) grounded {hero.GetComponent<Animator>().GetBool("grounded")}"
                    + $"  bleed {Data.bleed}  money {Data.money}  Kulou blood {kulou.Blood}");
            }
        }
    }

    /// <summary>A scene object, built inactive so that its fields are set before Awake.</summary>
    static GameObject Build(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        // Callers add components and set their fields, then call SetActive(true), which wakes the
        // components in the order they were added.
        GameObject built = new GameObject(name) { tag = tag };
        built.SetActive(false);
        built.transform.position = new Vector3(x, y, 0);
        return built;
    }

    /// <summary>
    /// Prefab objects stay out of the scene, so their components do not wake until Instantiate
    /// copies them, and the tag set here carries over to each copy.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.tag = tag;
        return prefab;
    }

    static Animator Animated(GameObject target, string entryState)
    {
        Animator animator = target.AddComponent<Animator>();
        animator.entryState = entryState;
        return animator;
    }

    static void Box(GameObject target, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = target.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static void Body(GameObject target)
    {
        target.AddComponent<Rigidbody2D>().isKinematic = true;
    }

    static void BuildLauncher()
    {
        GameObject screen = Build("Launcher");
        launcher = screen.AddComponent<Launcher>();
        launcher.text1 = new GameObject("continue");
        launcher.animator1 = Animated(new GameObject("transition1"), "idle");
        launcher.animator2 = Animated(new GameObject("transition2"), "idle");
        screen.SetActive(true);
    }

    static void BuildLevel1()
    {
        GameObject ground = Build("ground", 10, -2.5f, "ground");
        Box(ground, 40, 1);
        ground.SetActive(true);

        // Tagged MainCamera so that Camera.main finds it.
        GameObject camera = Build("Main Camera", 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        camera.SetActive(true);

        GameObject heroObject = Build("hero", 0, 0, "Player");
        Body(heroObject);
        Box(heroObject, 0.6f, 1);
        heroObject.AddComponent<SpriteRenderer>();
        // attack is a one-shot clip of 0.3 s, after which the animator returns to stand.
        Animated(heroObject, "stand").AddClip("attack", 0.3f, true);
        heroObject.AddComponent<AudioSource>();
        hero = heroObject.AddComponent<PlayerPlatformerController>();
        hero.bleeds = new GameObject[5];
        for (int i = 0; i < hero.bleeds.Length; i++)
        {
            hero.bleeds[i] = new GameObject("bleed" + i);
        }
        hero.chenTu = Prefab("chenTu");
        hero.climpWallYanwu = Prefab("climpWallYanwu");
        hero.climpWallYanwu.AddComponent<ClimpWallYanwu>();
        GameObject fireBall = Prefab("FireBall", "FireBall");
        Body(fireBall);
        Box(fireBall, 0.4f, 0.4f, true);
        FireBall ball = fireBall.AddComponent<FireBall>();
        ball.FireBallBlast = Prefab("FireBallBlast");
        // FireBallBlast stays a separate prefab: a copy of the fire ball keeps pointing at that
        // prefab, because Instantiate remaps only the references that lie inside the copied
        // object.
        Animated(ball.FireBallBlast, "fireBallBlast").AddClip("fireBallBlast", 0.4f);
        ball.FireBallBlast.AddComponent<FireballBlast>();
        heroObject.AddComponent<Hero_jineng>().FireBall = fireBall;
        // Activated last, so every field and component is in place before Awake runs.
        heroObject.SetActive(true);

        GameObject kulouObject = Build("kulou", 5, -1.5f);
        Body(kulouObject);
        Box(kulouObject, 0.8f, 1);
        Animated(kulouObject, "kulou_walk");
        GameObject check = new GameObject("AttackCheck");
        check.transform.parent = kulouObject.transform;
        // The parent is set first. Setting it keeps the world position (0, 0), which would leave a
        // local position of (-5, 1.5), so the local position is zeroed afterwards.
        check.transform.localPosition = Vector3.zero;
        kulou = kulouObject.AddComponent<Kulou>();
        kulou.attackCheck = check.AddComponent<AttackCheck>();
        kulou.Blood = 3;
        kulou.attackField = 3;
        kulou.minJinbiNum = 2;
        kulou.maxJinbiNum = 4;
        kulou.die_blood = Prefab("die_blood").AddComponent<ParticleSystem>();
        kulou.attack_blood = Prefab("attack_blood").AddComponent<ParticleSystem>();
        kulou.attackEffects = Prefab("attackEffects");
        kulou.attackEffects.AddComponent<AttackEffects>();
        kulou.jinbi = Prefab("jinbi");
        Body(kulou.jinbi);
        Box(kulou.jinbi, 0.2f, 0.2f);
        // Two colliders: a small solid box and a larger trigger box around it.
        Box(kulou.jinbi, 0.5f, 0.5f, true);
        Jinbi coin = kulou.jinbi.AddComponent<Jinbi>();
        coin.type = 1;
        coin.GameObject = Prefab("pickup");
        coin.GameObject.AddComponent<JinbiStart>();
        kulouObject.SetActive(true);

        GameObject canvas = Build("DataCanvas");
        DataCanvas texts = canvas.AddComponent<DataCanvas>();
        texts.gold_text = new GameObject("gold").AddComponent<Text>();
        texts.gemstone_text = new GameObject("gemstone").AddComponent<Text>();
        canvas.SetActive(true);
    }
}
