/*
 * Ends a run when this object's collider enters a trigger tagged "GameOver". It takes the run
 * score from PlayerDoing.ScoreTrans and saves it as "Score". It adds the score to the running
 * "ScoreAll" total and raises the best score for the current level if the run beat it. It then
 * stops PlayerDoing, fills in the result texts, enables EventS and plays one of five clips chosen
 * by how the score compares with the best. Update then switches on the game-over panel objects
 * once and fades them in while fading the in-game score out.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PlayerControl : MonoBehaviour
{
	public GameObject ObjectOnPlayerDoing;
	public GameObject Obj_GO;
	public RectTransform Text_Score;

	public GameObject Obj_Up;
	public GameObject Obj_Score;
	public GameObject Obj_Score_num;
	public GameObject Obj_BestScore;
	public GameObject Obj_BestScore_num;
	public GameObject Obj_Retry;

	public GameObject Obj_Rate;
	public GameObject Obj_ScoreGame;
	public RectTransform PanelGO;

	public RectTransform Text_Score_num;
	public RectTransform Text_BestScore;
	public RectTransform Text_BestScore_num;
	public RectTransform Text_Retry;
	public RectTransform Text_Rate;
	public RectTransform PanelUp;
	public RectTransform Text_ScoreGame;

	public GameObject Obj_PanelUp;

	/// <summary>
	/// Indexed 0 to 4 by the score-to-best ratio, so it needs at least five clips.
	/// </summary>
	public AudioClip[] S;

	public GameObject EventS;
	int LenghtS;

	bool BoolGameOver;
	int ScoreSave;
	int BestScoreSave;

	/// <summary>
	/// Set after the first game-over trigger so any later trigger contact is ignored.
	/// </summary>
	bool NoLoop = false;
	int ScoreAll;

	/// <summary>
	/// Becomes 1 after the panel objects are activated, so that activation happens only on the
	/// first fading frame.
	/// </summary>
	int One;

	int ThisLvl;

	// Use this for initialization
	public void Start ()
	{
		if (PlayerPrefs.HasKey ("ThisLvl"))
			ThisLvl = PlayerPrefs.GetInt ("ThisLvl");
		else {
			ThisLvl = 1;
			PlayerPrefs.SetInt ("ThisLvl", ThisLvl);
		}
	}

	public void OnTriggerEnter (Collider other)
	{
		// Only the first trigger contact with a "GameOver" object is counted.
		if (!NoLoop) {
			if (other.gameObject.tag == "GameOver") {
				PlayerDoing Pd = ObjectOnPlayerDoing.GetComponent<PlayerDoing> ();
				// The float score is truncated, so 12.9 is saved as 12.
				ScoreSave = (int)Pd.ScoreTrans;
			
			
				PlayerPrefs.SetInt ("Score", ScoreSave);
			
				// Only levels 1 to 4 have a best-score key; for any other level BestScoreSave
				// keeps its previous value and no best is saved.
				if (ThisLvl == 1)
					BestScoreSave = PlayerPrefs.GetInt ("BestScore1");
				if (ThisLvl == 2)
					BestScoreSave = PlayerPrefs.GetInt ("BestScore2");
				if (ThisLvl == 3)
					BestScoreSave = PlayerPrefs.GetInt ("BestScore3");
				if (ThisLvl == 4)
					BestScoreSave = PlayerPrefs.GetInt ("BestScore4");
				ScoreAll = PlayerPrefs.GetInt ("ScoreAll");
				// The run is added to the lifetime total that Play.LvlsControl turns into the
				// level badge and progress bar.
				ScoreAll += ScoreSave;
				PlayerPrefs.SetInt ("ScoreAll", ScoreAll);





				// The best is raised before the clip is chosen, so a new best gives a ratio of
				// exactly 100 and plays S[4].
				if (ScoreSave > BestScoreSave) {
					BestScoreSave = ScoreSave;
					if (ThisLvl == 1)
						PlayerPrefs.SetInt ("BestScore1", BestScoreSave);
					if (ThisLvl == 2)
						PlayerPrefs.SetInt ("BestScore2", BestScoreSave);
					if (ThisLvl == 3)
						PlayerPrefs.SetInt ("BestScore3", BestScoreSave);
					if (ThisLvl == 4)
						PlayerPrefs.SetInt ("BestScore4", BestScoreSave);
				}

			
				// Disabling PlayerDoing stops its FixedUpdate, which freezes room movement and
				// score counting.
				ObjectOnPlayerDoing.GetComponent<PlayerDoing> ().enabled = false;

				Text_Score_num.GetComponent<Text> ().text = ScoreSave.ToString ();

				Text_BestScore_num.GetComponent<Text> ().text = BestScoreSave.ToString ();

				BoolGameOver = true;
				NoLoop = true;

				EventS.SetActive (true);

				// The ratio is integer percent of the best. For example, a score of 30 against a
				// best of 100 gives 30, which fails this test and passes the next, playing S[1].
				// The zero check is evaluated first, so the division is not reached when the score
				// is 0.
				if (ScoreSave == 0 || ScoreSave * 100 / BestScoreSave < 20) {
					gameObject.GetComponent<AudioSource> ().PlayOneShot (S [0]);
					return;
				}
				if (ScoreSave * 100 / BestScoreSave < 40) {
					gameObject.GetComponent<AudioSource> ().PlayOneShot (S [1]);
					return;
				}
				if (ScoreSave * 100 / BestScoreSave < 60) {
					gameObject.GetComponent<AudioSource> ().PlayOneShot (S [2]);
					return;
				}
				if (ScoreSave * 100 / BestScoreSave < 80) {
					gameObject.GetComponent<AudioSource> ().PlayOneShot (S [3]);
					return;
				}
				if (ScoreSave * 100 / BestScoreSave >= 80) {
					gameObject.GetComponent<AudioSource> ().PlayOneShot (S [4]);
					return;
				}








			}
		
		}
		
	}
	// Update is called once per frame
	public void Update ()
	{
	
		if (BoolGameOver) {
			if (One == 0) {
				Obj_Up.SetActive (true);
				Obj_PanelUp.SetActive (true);
				Obj_Score.SetActive (true);
				Obj_Score_num.SetActive (true);
				Obj_BestScore.SetActive (true);
				Obj_BestScore_num.SetActive (true);
				Obj_Retry.SetActive (true);
				Obj_Rate.SetActive (true);
				Obj_ScoreGame.SetActive (true);
				Obj_GO.SetActive (true);


				One = 1;
			}

			// Each frame adds 0.05 alpha until the panel is opaque, about 20 frames from 0, while
			// the in-game score text loses the same amount.
			if (PanelUp.GetComponent<Image> ().color.a < 1) {
				float Alfa = Text_ScoreGame.GetComponent<Text> ().color.a - 0.05f;
				Color color = Text_ScoreGame.GetComponent<Text> ().color;
				color.a = Alfa;
				Text_ScoreGame.GetComponent<Text> ().color = color;


				float Alfa1 = PanelUp.GetComponent<Image> ().color.a + 0.05f;
				Color color1 = PanelUp.GetComponent<Image> ().color;
				color1.a = Alfa1;
				PanelUp.GetComponent<Image> ().color = color1;

				float Alfa2 = Text_Score.GetComponent<Text> ().color.a + 0.05f;
				Color color2 = Text_Score.GetComponent<Text> ().color;
				color2.a = Alfa2;
				Text_Score.GetComponent<Text> ().color = color2;

				float Alfa3 = Text_Score_num.GetComponent<Text> ().color.a + 0.05f;
				Color color3 = Text_Score_num.GetComponent<Text> ().color;
				color3.a = Alfa3;
				Text_Score_num.GetComponent<Text> ().color = color3;

				float Alfa4 = Text_BestScore.GetComponent<Text> ().color.a + 0.05f;
				Color color4 = Text_BestScore.GetComponent<Text> ().color;
				color4.a = Alfa4;
				Text_BestScore.GetComponent<Text> ().color = color4;

				float Alfa5 = Text_BestScore_num.GetComponent<Text> ().color.a + 0.05f;
				Color color5 = Text_BestScore_num.GetComponent<Text> ().color;
				color5.a = Alfa5;
				Text_BestScore_num.GetComponent<Text> ().color = color5;

				float Alfa6 = Text_Rate.GetComponent<Text> ().color.a + 0.05f;
				Color color6 = Text_Rate.GetComponent<Text> ().color;
				color6.a = Alfa6;
				Text_Rate.GetComponent<Text> ().color = color6;

				float Alfa7 = Text_Retry.GetComponent<Text> ().color.a + 0.05f;
				Color color7 = Text_Retry.GetComponent<Text> ().color;
				color7.a = Alfa7;
				Text_Retry.GetComponent<Text> ().color = color7;

				float Alfa8 = PanelGO.GetComponent<Text> ().color.a + 0.05f;
				Color color8 = PanelGO.GetComponent<Text> ().color;
				color8.a = Alfa8;
				PanelGO.GetComponent<Text> ().color = color8;
			} else
				BoolGameOver = false;
		
		
		}
		
		
		
	}
}
