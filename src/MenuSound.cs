/*
 * Runs a menu button that either toggles sound or plays the exit sequence, chosen by ThisTapSound.
 * Start reads SaveSound and GlobalControl applies it at once, setting AudioListener.pause and the
 * alphas of the SoundsYes and SoundsNo icons. A toggle tap flips and saves SaveSound and sets
 * ResetSound, so Update cross-fades the two icons over later frames. Any other tap sets ExitNaw,
 * so Update fades the menu out stage by stage, fades BlackFon in and then quits. ExecuteInEditMode
 * lets these callbacks run in the editor outside play mode too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[ExecuteInEditMode]
public class MenuSound : MonoBehaviour
{
    /// <summary>
    /// True makes this object the sound toggle. False makes any tap on it start the exit sequence.
    /// </summary>
    public bool ThisTapSound;

    public RectTransform BlackFon;
    public RectTransform SoundsYes;
    public RectTransform SoundsNo;
    public RectTransform Play;
    public RectTransform Exit;

    public RectTransform BestScore;
    public RectTransform NumberLevel;
    public RectTransform LineNext;
    public GameObject ObjectFon;

    public RectTransform LevelNaw;
    public RectTransform LevelUp;
    public RectTransform Leaders;

    /// <summary>
    /// 0 means muted, and any other value counts as sound on.
    /// </summary>
    float SaveSound;
    /// <summary>
    /// Set by each toggle tap and cleared once the icon cross-fade ends.
    /// </summary>
    bool ResetSound;

    bool ExitNaw;

    /// <summary>
    /// Starts true and is cleared by the first cross-fade, so only that cross-fade reapplies the
    /// pause. Later taps rely on OnMouseDown having set it already.
    /// </summary>
    bool OnorOf = true;
    /// <summary>
    /// Makes sure ObjectFon is activated only once per exit sequence.
    /// </summary>
    bool One;


    public void Start(){
        // A missing key means sound on. The default is written only when the toggle is tapped.
        if(PlayerPrefs.HasKey("SaveSound")) SaveSound = PlayerPrefs.GetFloat("SaveSound");
        else SaveSound = 1;

        GlobalControl();
    }


    public void OnMouseDown(){
        if(ThisTapSound){
            // Any nonzero value counts as on, so a tap from 1 stores 0 and a tap from 0 stores 1.
            if(SaveSound == 0){
                SaveSound = 1;
                AudioListener.pause = false;
            }
            else{
                SaveSound = 0;
                AudioListener.pause = true;
            }
            SaveInform();
            // A tap during a fade flips SaveSound while ResetSound stays set, so Update reverses
            // the cross-fade from the icons' current alphas.
            ResetSound = true;
        }
        else ExitNaw = true;
    }


    public void SaveInform(){
        PlayerPrefs.SetFloat("SaveSound", SaveSound);
        // Save writes the prefs to disk now instead of waiting for a normal application exit.
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Sets the alphas outright instead of fading, so the menu opens already showing the saved
    /// state.
    /// </summary>
    public void GlobalControl(){
        if(SaveSound == 0){
            AudioListener.pause = true;

            Color ColorYes = SoundsYes.GetComponent<Image>().color;
            ColorYes.a = 0;
            SoundsYes.GetComponent<Image>().color = ColorYes;

            Color ColorNo = SoundsNo.GetComponent<Image>().color;
            ColorNo.a = 1;
            SoundsNo.GetComponent<Image>().color = ColorNo;
        }
        else{
            AudioListener.pause = false;

            Color ColorYes = SoundsYes.GetComponent<Image>().color;
            ColorYes.a = 1;
            SoundsYes.GetComponent<Image>().color = ColorYes;

            Color ColorNo = SoundsNo.GetComponent<Image>().color;
            ColorNo.a = 0;
            SoundsNo.GetComponent<Image>().color = ColorNo;
        }
    }

    public void Update(){
        if(ExitNaw){
            if(!One){
                ObjectFon.SetActive(true);
                One = true;
            }

            // The else-if chain advances one stage per frame, in this order: Play, Leaders, both
            // sound icons, the score and level group, Exit, then BlackFon. Each fade-out stage
            // takes about 20 frames at 0.05 from full alpha.
            if(Play.GetComponent<Image>().color.a > 0){
                float AlphaP = (Play.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorP = Play.GetComponent<Image>().color;
                ThisColorP.a = AlphaP;
                Play.GetComponent<Image>().color = ThisColorP;
            }
            else if(Leaders.GetComponent<Image>().color.a > 0){
                float AlphaPd = (Leaders.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorPd = Leaders.GetComponent<Image>().color;
                ThisColorPd.a = AlphaPd;
                Leaders.GetComponent<Image>().color = ThisColorPd;
            }
            else if(SoundsYes.GetComponent<Image>().color.a > 0 || SoundsNo.GetComponent<Image>().color.a > 0){
                float AlphaSoundY = (SoundsYes.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorSoundY = SoundsYes.GetComponent<Image>().color;
                ThisColorSoundY.a = AlphaSoundY;
                SoundsYes.GetComponent<Image>().color = ThisColorSoundY;

                float AlphaSoundN = (SoundsNo.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorSoundN = SoundsNo.GetComponent<Image>().color;
                ThisColorSoundN.a = AlphaSoundN;
                SoundsNo.GetComponent<Image>().color = ThisColorSoundN;
            }
            else if(BestScore.GetComponent<Text>().color.a > 0){
                float AlphaBestScore = (BestScore.GetComponent<Text>().color.a - 0.05f);
                Color ThisColorBestScore = BestScore.GetComponent<Text>().color;
                ThisColorBestScore.a = AlphaBestScore;
                BestScore.GetComponent<Text>().color = ThisColorBestScore;

                float AlphaNumberLevel = (NumberLevel.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorNumberLevel = NumberLevel.GetComponent<Image>().color;
                ThisColorNumberLevel.a = AlphaNumberLevel;
                NumberLevel.GetComponent<Image>().color = ThisColorNumberLevel;

                float AlphaLineNext = (LineNext.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorLineNext = LineNext.GetComponent<Image>().color;
                ThisColorLineNext.a = AlphaLineNext;
                LineNext.GetComponent<Image>().color = ThisColorLineNext;

                float AlphaLevelNaw = (LevelNaw.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorLevelNaw = LevelNaw.GetComponent<Image>().color;
                ThisColorLevelNaw.a = AlphaLevelNaw;
                LevelNaw.GetComponent<Image>().color = ThisColorLevelNaw;

                float AlphaLevelUp = (LevelUp.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorLevelUp = LevelUp.GetComponent<Image>().color;
                ThisColorLevelUp.a = AlphaLevelUp;
                LevelUp.GetComponent<Image>().color = ThisColorLevelUp;
            }
            else if(Exit.GetComponent<Image>().color.a > 0){
                float AlphaE = (Exit.GetComponent<Image>().color.a - 0.05f);
                Color ThisColorE = Exit.GetComponent<Image>().color;
                ThisColorE.a = AlphaE;
                Exit.GetComponent<Image>().color = ThisColorE;
            }
            else if (BlackFon.GetComponent<Image>().color.a < 1){
                float alpha = (BlackFon.GetComponent<Image>().color.a + 0.037f);
                Color thisColor = BlackFon.GetComponent<Image>().color;
                thisColor.a = alpha;
                BlackFon.GetComponent<Image>().color = thisColor;
            }
            else{
                // Cleared first so later frames do not call ExitFunction again, for example in the
                // editor, where Application.Quit does nothing.
                ExitNaw = false;
                ExitFunction();
            }
        }
        if(ResetSound){ 
            if(SaveSound == 0){
                if(OnorOf) { 
                    AudioListener.pause = true;
                    OnorOf = false;
                }

                // The visible icon fades out completely before the other fades in. Muting from
                // full sound takes about 20 frames for each half.
                if(SoundsYes.GetComponent<Image>().color.a > 0){
                    float AlphaY = (SoundsYes.GetComponent<Image>().color.a - 0.05f);
                    Color ThisColorY = SoundsYes.GetComponent<Image>().color;
                    ThisColorY.a = AlphaY;
                    SoundsYes.GetComponent<Image>().color = ThisColorY;
                }
                else if(SoundsNo.GetComponent<Image>().color.a < 1){
                    float AlphaN = (SoundsNo.GetComponent<Image>().color.a + 0.05f);
                    Color ThisColorN = SoundsNo.GetComponent<Image>().color;
                    ThisColorN.a = AlphaN;
                    SoundsNo.GetComponent<Image>().color = ThisColorN;
                }
                else ResetSound = false;
            }
            else{
                if(OnorOf) { 
                    AudioListener.pause = false;
                    OnorOf = false;
                }

                // Unmuting uses the same order: SoundsNo fades out first, then SoundsYes fades in.
                if(SoundsNo.GetComponent<Image>().color.a > 0){
                    float AlphaN = (SoundsNo.GetComponent<Image>().color.a - 0.05f);
                    Color ThisColorN = SoundsNo.GetComponent<Image>().color;
                    ThisColorN.a = AlphaN;
                    SoundsNo.GetComponent<Image>().color = ThisColorN;
                }
                else if(SoundsYes.GetComponent<Image>().color.a < 1){
                    float AlphaY = (SoundsYes.GetComponent<Image>().color.a + 0.05f);
                    Color ThisColorY = SoundsYes.GetComponent<Image>().color;
                    ThisColorY.a = AlphaY;
                    SoundsYes.GetComponent<Image>().color = ThisColorY;
                }
                else ResetSound = false;
            }
        }
    }


    /// <summary>
    /// Application.Quit closes a built player and is ignored in the editor.
    /// </summary>
    public void ExitFunction(){
        Application.Quit();
    }
}
