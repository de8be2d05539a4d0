/*
 * Start-screen handlers: both start buttons run the transition animators and act one second later.
 * A new game resets plot, hero data and boss record and loads Level1, while continuing loads the
 * level from SaveGame.GetHeroData(). text1 is shown only when SaveGame.GetPlot() is nonzero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/*游戏开始界面类*/
public class Launcher : MonoBehaviour {
	private SaveGame
		saveGame;

	public Animator
		animator1,
		animator2;

	public GameObject
		text1;

	void Start() {
		saveGame = new SaveGame();
		if (SaveGame.GetPlot() != 0) {
			text1.SetActive(true);
		} else {
			text1.SetActive(false);
		}
	}

	void Update() {
		
	}

	/*开始新游戏*/
	public void StartNewGame() {
		#region 转场动画
		animator1.SetBool("state", true);
		animator2.SetBool("state", true);
		Invoke("NewGame", 1f);
		#endregion
	}

	private void NewGame() {
		SaveGame.SetPlot(0); //剧情
		Data.levelNum = "Level1";
		SaveGame.InitHeroData();
		SaveGame.SetDieBoss(0);
		SceneManager.LoadScene("Level1"); //进入新场景
	}

	/*开始上次游戏*/
	public void StartOldGame() {
		#region 转场动画
		animator1.SetBool("state", true);
		animator2.SetBool("state", true);
		Invoke("OldGame", 1f);
		#endregion
	}

	private void OldGame() {
		SceneManager.LoadScene(SaveGame.GetHeroData().level);
	}

	public void StartGame() {
		SceneManager.LoadScene(Data.levelNum);
	}
}
