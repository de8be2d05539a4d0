/*
 * Drives the death dialog with three ways to continue. Reloading the saved game resets the bag and
 * loads the saved level. Paying 100 coins revives on the spot. Watching a rewarded video revives
 * once the ad reports it finished. Ads are initialised in Start, and this object registers itself
 * as the ad listener so it receives the finish callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class DieDialog : MonoBehaviour, IUnityAdsListener
{

    private SaveGame saveGame;
    public Animator die_dialog_animator;
    public Animator animator1;
    public Animator animator2;
    public Text text;
    public GameObject bg_canvas;
    public PlayerPlatformerController player;

    private string gameId;

    void Start()
    {
        bg_canvas.SetActive(false);
        if (Application.platform == RuntimePlatform.Android)
        {
            gameId = "YOUR_GAME_ID";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameId = "YOUR_GAME_ID";
        }
        else
        {
            gameId = "YOUR_GAME_ID";
        }

        if (Advertisement.isInitialized == false)
        {
            // The second argument turns on the ads SDK's test mode; initialising is skipped when
            // another object already did it.
            Advertisement.Initialize(gameId, true);
        }
        Advertisement.AddListener(this);

    }

    private void OnDestroy()
    {
        // The SDK is static, so a destroyed dialog takes its listener out again.
        Advertisement.RemoveListener(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The two animators get their state flag first, and the scene load waits one second in Goto so
    /// the out-animation can play.
    /// </summary>
    public void StartOldGame()
    {
        die_dialog_animator.Play("die_dialog_out");
        animator1.SetBool("state", true);
        animator2.SetBool("state", true);
        Invoke("Goto", 1);
    }

    /// <summary>
    /// Equipment lists are cleared and money and gemstones are restored from the save, so purchases
    /// made since saving are dropped. Health restarts at 5.
    /// </summary>
    private void Goto()
    {
        BagData.bagEquips.Clear();
        BagData.bodyEquips.Clear();
        HeroData heroData = SaveGame.GetHeroData();

        Data.money = heroData.money;
        Data.gemstone = heroData.gemstone;
        Data.bleed = 5;

        // A save with no level name, whether null or empty, starts from "level1".
        if (heroData.level == null || heroData.level.Equals(""))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("level1");
            return;
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene(heroData.level);

    }


    public void StartGame()
    {
        // Coins are taken only when at least 100 are held. Otherwise the dialog text changes and
        // the player stays dead.
        if (Data.money >= 100)
        {
            Data.money -= 100;
            Revive();
            return;
        }
        text.text = "金币不足\n请选择其他方式复活";
    }

    private void Revive()
    {
        // With no dialog animator assigned, nothing is restored, not even health. Coins already
        // paid in StartGame are not refunded.
        if (die_dialog_animator != null)
        {
            die_dialog_animator.Play("die_dialog_out");
            Data.bleed = 5;
            bg_canvas.SetActive(false);
            player.Revive();
        }
    }

    private string placementId = "rewardedVideo";

    public void ShowAd()
    {
        // The video plays only when the SDK is initialised and the placement has content.
        // Otherwise the dialog text explains that no video is available.
        if (Advertisement.isInitialized && Advertisement.IsReady(placementId))
        {
            Advertisement.Show(placementId);
        }
        else
        {
            text.text = "暂时没有视频\n请选择其他方式复活";
        }

    }

    //Ready
    public void OnUnityAdsReady(string placementId)
    {
        // 当广告准备加载的 Placement 现在已经准备好显示时
        Debug.Log(placementId);
    }

    //Failed
    public void OnUnityAdsDidError(string message)
    {
        // 当 show 操作期间出现错误

        // 记录失败日志
        Debug.Log(message);
    }

    // Start
    public void OnUnityAdsDidStart(string placementId)
    {
        // 当用户开始查看广告内容时执行


        // 记录广告观看日志
        Debug.Log(placementId);
    }

    // Finish
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        // Only a completed view revives. A skip does nothing, and a failure only logs a warning,
        // so the dialog stays open for another choice.
        if (showResult == ShowResult.Finished)
        {
            Revive();
            // Reward the user for watching the ad to completion.
        }
        else if (showResult == ShowResult.Skipped)
        {
            // Do not reward the user for skipping the ad.
        }
        else if (showResult == ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error");
        }
    }
}
