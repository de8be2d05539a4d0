/*
 * Chooses one of three music clips each frame from the hero's position and plays it on this
 * object's AudioSource. A trigger on the same object sets inCave while a Player-tagged collider is
 * inside. Outside it picks track 1. Inside it picks track 2, or track 3 in either of two boss
 * areas while SaveGame.GetDieBoss() is below that area's limit.
 */
using UnityEngine;

public class Bgm : MonoBehaviour
{
    private AudioSource audioSource;

    public AudioClip Bgm1;
    public AudioClip Bgm2;
    public AudioClip Bgm3;

    private Transform player;
    private bool inCave;
    private int nowNum;//当前归属音乐

    void Start()
    {
        player = GameObject.Find("hero").transform;
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        // In the condition below, && binds tighter than ||, so it tests two separate areas. For
        // example, hero at (200, -5) with GetDieBoss() returning 0 matches the first area.
        if (inCave)
        {
            // 开始boss战->切换bgm
            if (player.position.x > 165f && player.position.y < -1.5 && player.position.x < 246 && player.position.y > -10.5 && SaveGame.GetDieBoss() < 1
                || player.position.x > 163.5 && player.position.y < -34.5 && SaveGame.GetDieBoss() < 2)
            {
                PlayBgm(3); 
                return;
            }
            PlayBgm(2);
        }
        else
        {
            PlayBgm(1);
        }
    }

    private void PlayBgm(int num)
    {
        // Playback restarts only on a change of track, so calling this every frame does not
        // restart music. nowNum starts at 0, so the first call always assigns a clip.
        if (num != nowNum)
        {
            nowNum = num;
            audioSource.Stop();
            switch (num)
            {
                case 1:
                    audioSource.clip = Bgm1;
                    break;
                case 2:
                    audioSource.clip = Bgm2;
                    break;
                case 3:
                    audioSource.clip = Bgm3;
                    break;
            }
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }       
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            inCave = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            inCave = false;
        }
    }
}
