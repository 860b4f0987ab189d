/*
 * Runs the start screen: it reads the stored total score and current level from PlayerPrefs, shows
 * that level's best score, and sets a level badge and progress bar from the total. Update first
 * fades out a black cover image, then waits for a click on this object. After the click it fades
 * the menu elements out while fading the score text in. When the score text is fully opaque, GoNaw
 * hands control to PlayerDoing. The "ThisLvl", "ScoreAll" and "BestScoreN" keys are the same ones
 * PlayerControl writes at game over.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Play : MonoBehaviour
{
	public GameObject Add;
	public RectTransform BlackFon;
	public GameObject CanvasStart;
	public GameObject ObjectOnPlayerDoing;
	public RectTransform PlayUp;

	public RectTransform Text_Score;
	public RectTransform SoundYesRect;
	public RectTransform SoundNoRect;
	public RectTransform Exit;
	public RectTransform BestScoreRect;
	public RectTransform ZIGZAG;
	public RectTransform NumberLevel;
	public RectTransform LineNext;

	public Sprite NumLevel_1;
	public Sprite NumLevel_2;
	public Sprite NumLevel_3;
	public Sprite NumLevel_4;

	public GameObject ObjectFon;



	public RectTransform LevelNaw;

	public GameObject EventS;

	/// <summary>
	/// Set by a click and cleared when the fade finishes; while it is true, Update steps the menu
	/// fade once per frame.
	/// </summary>
	bool BoolStartGame;

	int Loop;

	int BestScoreSave;

	/// <summary>
	/// Holds the stored total as a float so the divisions in LvlsControl give fractions rather than
	/// truncated integers.
	/// </summary>
	public float ScoreAll;


	/// <summary>
	/// Starts true so the black cover fades out right after load; it is cleared once its alpha
	/// reaches zero.
	/// </summary>
	bool NoLoopFon = true;

	int ThisLvl;
	// Use this for initialization
	public void Start ()
	{

		ScoreAll = PlayerPrefs.GetInt ("ScoreAll");
		// A first run has no key yet, so level 1 is written back; the other scripts then read the
		// same level.
		if (PlayerPrefs.HasKey ("ThisLvl"))
			ThisLvl = PlayerPrefs.GetInt ("ThisLvl");
		else {
			ThisLvl = 1;
			PlayerPrefs.SetInt ("ThisLvl", ThisLvl);
		}
		Add.SetActive (true);

		// Only levels 1 to 4 have a best-score key; any other level leaves BestScoreSave at 0.
		if (ThisLvl == 1)
			BestScoreSave = PlayerPrefs.GetInt ("BestScore1");
		if (ThisLvl == 2)
			BestScoreSave = PlayerPrefs.GetInt ("BestScore2");
		if (ThisLvl == 3)
			BestScoreSave = PlayerPrefs.GetInt ("BestScore3");
		if (ThisLvl == 4)
			BestScoreSave = PlayerPrefs.GetInt ("BestScore4");

	

		BestScoreRect.GetComponent<Text> ().text = "BEST : " + BestScoreSave;

		LvlsControl ();
	}





	/// <summary>
	/// Picks the band that the total score falls in: below 1777, below 4777, below 7777, below
	/// 10777, or above. It sets the badge sprite for that band, stores the band as "MaxLvl", and
	/// fills the bar with the progress through the band.
	/// </summary>
	public void LvlsControl ()
	{
		if (ScoreAll < 1777) {
			PlayerPrefs.SetInt ("MaxLvl", 1);
			NumberLevel.GetComponent<Image> ().sprite = NumLevel_1;

			// The first band is 1777 wide. For example, a total of 888 fills the bar to 888 /
			// 1777, about 0.5.
			LineNext.GetComponent<Image> ().fillAmount = ScoreAll / 1777;
		} else if (ScoreAll < 4777) {
			PlayerPrefs.SetInt ("MaxLvl", 2);
			NumberLevel.GetComponent<Image> ().sprite = NumLevel_2;
			// The subtraction overwrites the field itself, so after this call ScoreAll holds only
			// the remainder within the band, not the stored total.
			ScoreAll = ScoreAll - 1777;

			// The remainder is divided by the width of the band, 3000.
			// Example: 3277 becomes 1500, giving 1500 / 3000, 0.5.
			LineNext.GetComponent<Image> ().fillAmount = ScoreAll / 3000;
		} else if (ScoreAll < 7777) {
			PlayerPrefs.SetInt ("MaxLvl", 3);
			NumberLevel.GetComponent<Image> ().sprite = NumLevel_3;
			ScoreAll = ScoreAll - 4777;

			LineNext.GetComponent<Image> ().fillAmount = ScoreAll / 3000;
		} else if (ScoreAll < 10777) {
			PlayerPrefs.SetInt ("MaxLvl", 4);
			NumberLevel.GetComponent<Image> ().sprite = NumLevel_4;
			ScoreAll = ScoreAll - 7777;

			LineNext.GetComponent<Image> ().fillAmount = ScoreAll / 3000;
		} else {
			// From 10777 up, the badge stays at level 4 and the bar is shown full.
			PlayerPrefs.SetInt ("MaxLvl", 4);
			NumberLevel.GetComponent<Image> ().sprite = NumLevel_4;

			LineNext.GetComponent<Image> ().fillAmount = 1;
		}
	}




	public void OnMouseDown ()
	{
		BoolStartGame = true;
	}

	// Update is called once per frame
	public void Update ()
	{

		if (NoLoopFon) {
			// Lowers alpha by 0.037 each frame; from a full alpha of 1 that takes 28 frames before
			// the cover object is switched off.
			if (BlackFon.GetComponent<Image> ().color.a > 0) {
				float Alfa = BlackFon.GetComponent<Image> ().color.a - 0.037f;
				Color color = BlackFon.GetComponent<Image> ().color;
				color.a = Alfa;
				BlackFon.GetComponent<Image> ().color = color;
			} else {
				NoLoopFon = false;
				ObjectFon.SetActive (false);
			}
		}




		if (BoolStartGame) {
			// The loop runs until the score text reaches alpha 1; starting from 0 that is about
			// ten frames of 0.1 steps. Every other element loses the same amount per frame.
			if (Text_Score.GetComponent<Text> ().color.a < 1) {
				float Alfa = BestScoreRect.GetComponent<Text> ().color.a - 0.1f;
				Color color = BestScoreRect.GetComponent<Text> ().color;
				color.a = Alfa;
				BestScoreRect.GetComponent<Text> ().color = color;

				float Alfa1 = ZIGZAG.GetComponent<Text> ().color.a - 0.1f;
				Color color1 = ZIGZAG.GetComponent<Text> ().color;
				color1.a = Alfa1;
				ZIGZAG.GetComponent<Text> ().color = color1;

				float Alfa2 = Text_Score.GetComponent<Text> ().color.a + 0.1f;
				Color color2 = Text_Score.GetComponent<Text> ().color;
				color2.a = Alfa2;
				Text_Score.GetComponent<Text> ().color = color2;

				float Alfa3 = SoundYesRect.GetComponent<Image> ().color.a - 0.1f;
				Color color3 = SoundYesRect.GetComponent<Image> ().color;
				color3.a = Alfa3;
				SoundYesRect.GetComponent<Image> ().color = color3;

				float Alfa4 = SoundNoRect.GetComponent<Image> ().color.a - 0.1f;
				Color color4 = SoundNoRect.GetComponent<Image> ().color;
				color4.a = Alfa4;
				SoundNoRect.GetComponent<Image> ().color = color4;

				float Alfa5 = Exit.GetComponent<Image> ().color.a - 0.1f;
				Color color5 = Exit.GetComponent<Image> ().color;
				color5.a = Alfa5;
				Exit.GetComponent<Image> ().color = color5;

				float Alfa6 = NumberLevel.GetComponent<Image> ().color.a - 0.1f;
				Color color6 = NumberLevel.GetComponent<Image> ().color;
				color6.a = Alfa6;
				NumberLevel.GetComponent<Image> ().color = color6;

				float Alfa7 = LineNext.GetComponent<Image> ().color.a - 0.1f;
				Color color7 = LineNext.GetComponent<Image> ().color;
				color7.a = Alfa7;
				LineNext.GetComponent<Image> ().color = color7;

				float Alfa8 = LevelNaw.GetComponent<Image> ().color.a - 0.1f;
				Color color8 = LevelNaw.GetComponent<Image> ().color;
				color8.a = Alfa8;
				LevelNaw.GetComponent<Image> ().color = color8;


				float Alfa9 = PlayUp.GetComponent<Image> ().color.a - 0.1f;
				Color color9 = PlayUp.GetComponent<Image> ().color;
				color9.a = Alfa9;
				PlayUp.GetComponent<Image> ().color = color9;
			} else {
				// The flag is cleared first so GoNaw runs only once per click.
				BoolStartGame = false;
				GoNaw ();
			}
		}


		

	}

	/// <summary>
	/// Enabling PlayerDoing starts the run, since its Start coroutine and movement only begin once
	/// the component is enabled. The start canvas is then destroyed and EventS is switched off.
	/// </summary>
	public void  GoNaw ()
	{
		ObjectOnPlayerDoing.GetComponent<PlayerDoing> ().enabled = true;
		
		Destroy (CanvasStart);
		EventS.SetActive (false);
	}
}
