/*
 * Shows one of four level themes and lets a tap move to the next unlocked one. Start loads ThisLvl
 * and MaxLvl from PlayerPrefs, storing 1 for each missing key. ActiveWhat then applies the theme:
 * the LevelNaw sprite, one Rooms object kept and the other three destroyed, and colors for Fon,
 * Player and LightL. A tap saves the next level and sets LevelChange, so Update fades Black to
 * opaque and reloads scene 0, where Start applies the new theme. Update also keeps LevelNext
 * pulsing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class LevelsOther : MonoBehaviour
{
    public GameObject Rooms_1;
    public GameObject Rooms_2;
    public GameObject Rooms_3;
    public GameObject Rooms_4;

    public Sprite Lvl_1;
    public Sprite Lvl_2;
    public Sprite Lvl_3;
    public Sprite Lvl_4;


    public RectTransform LevelNaw;
    public RectTransform LevelNext;
    public RectTransform Black;

    public SpriteRenderer Fon;
    public SpriteRenderer Player;
    public Light LightL;

    /// <summary>
    /// ThisLvl selects the theme. MaxLvl caps the tap cycle and is only read or defaulted in this
    /// class.
    /// </summary>
    int ThisLvl;
    int MaxLvl;
    /// <summary>
    /// NoLoop lets only the first tap after a scene load take effect.
    /// </summary>
    bool NoLoop;
    /// <summary>
    /// LevelChange is 1 while the fade before the reload runs and 0 otherwise.
    /// </summary>
    int LevelChange;
    int Pulse = 1;

    public void Start(){
        if(PlayerPrefs.HasKey("ThisLvl")) ThisLvl = PlayerPrefs.GetInt("ThisLvl");
        else{
            ThisLvl = 1;
            PlayerPrefs.SetInt("ThisLvl", ThisLvl);
        }

        if(PlayerPrefs.HasKey("MaxLvl")) MaxLvl = PlayerPrefs.GetInt("MaxLvl");
        else{
            MaxLvl = 1;
            PlayerPrefs.SetInt("MaxLvl", MaxLvl);
        }


        ActiveWhat();
    }

    /// <summary>
    /// Values of 1 or below get the first theme. Values above 4 match no branch, so no room is
    /// activated or destroyed and the scene's colors stay as they are.
    /// </summary>
    public void ActiveWhat(){
        if(ThisLvl <= 1){
            //Индиго

            LevelNaw.GetComponent<Image>().sprite = Lvl_1;
            Rooms_1.SetActive(true);
            // The other rooms are destroyed rather than deactivated, so showing a different level
            // needs the scene reload.
            Destroy(Rooms_2);
            Destroy(Rooms_3);
            Destroy(Rooms_4);

            Fon.color = new Color32(0,137,255,255);
            Player.color = new Color32(0,137,255,255);
            LightL.color = new Color32(0,100,230,255);
            LightL.intensity = 5.77f;
        }

        if(ThisLvl == 2){
            //Фиолетовый

            LevelNaw.GetComponent<Image>().sprite = Lvl_2;
            Rooms_2.SetActive(true);
            Destroy(Rooms_1);
            Destroy(Rooms_3);
            Destroy(Rooms_4);

            Fon.color = new Color32(157,0,167,255);
            Player.color = new Color32(157,0,187,255);
            LightL.color = new Color32(157,0,197,255);
            LightL.intensity = 3.77f;
        }

        if(ThisLvl == 3){
            //Зеленый

            LevelNaw.GetComponent<Image>().sprite = Lvl_3;
            Rooms_3.SetActive(true);
            Destroy(Rooms_1);
            Destroy(Rooms_2);
            Destroy(Rooms_4);

            Fon.color = new Color32(0,157,27,255);
            Player.color = new Color32(0,187,37,255);
            LightL.color = new Color32(0,217,27,255);
            LightL.intensity = 5.77f;
        }

        if(ThisLvl == 4){
            //Оранжевый

            LevelNaw.GetComponent<Image>().sprite = Lvl_4;
            Rooms_4.SetActive(true);
            Destroy(Rooms_1);
            Destroy(Rooms_2);
            Destroy(Rooms_3);

            Fon.color = new Color32(255,137,0,255);
            Player.color = new Color32(255,107,0,255);
            LightL.color = new Color32(255,77,0,255);
            LightL.intensity = 5.77f;
        }

        
    }


    public void OnMouseDown(){
        if(!NoLoop){

            // With MaxLvl 3, taps go from 1 to 2, from 2 to 3, and from 3 back to 1. With MaxLvl 1
            // no fade starts, yet NoLoop still blocks further taps until the scene reloads.
            if(MaxLvl != 1){
                if(ThisLvl < MaxLvl) ThisLvl++;
                else ThisLvl = 1;
                LevelChange = 1;
            }
            
            // The level is saved before the fade so that Start in the reloaded scene reads the new
            // value.
            PlayerPrefs.SetInt("ThisLvl", ThisLvl);
            NoLoop = true;
        }
    }

    public void Update(){

        // The else binds to the inner if. The reload therefore happens only while LevelChange is 1
        // and Black has reached alpha 1, which takes about 28 frames at 0.037 each.
        if(LevelChange == 1) if (Black.GetComponent<Image>().color.a < 1){
            float alpha = (Black.GetComponent<Image>().color.a + 0.037f);
            Color thisColor = Black.GetComponent<Image>().color;
            thisColor.a = alpha;
            Black.GetComponent<Image>().color = thisColor;
        }
        else{
            LevelChange = 0;
            Application.LoadLevel(0);
        }

        // Pulse switches between 1 and -1 so LevelNext pulses up and down by 0.01 per frame, about
        // 100 frames each way.
        if(Pulse == 1) if(LevelNext.GetComponent<Image>().color.a < 1){
            float alpha = (LevelNext.GetComponent<Image>().color.a + 0.01f);
            Color thisColor = LevelNext.GetComponent<Image>().color;
            thisColor.a = alpha;
            LevelNext.GetComponent<Image>().color = thisColor;
        }
        else Pulse = -1;
        
        // This check runs in the same frame as the one above. At the top the alpha starts falling
        // at once, but at the bottom it waits one frame before rising.
        if(Pulse == -1) if(LevelNext.GetComponent<Image>().color.a > 0){
            float alpha = (LevelNext.GetComponent<Image>().color.a - 0.01f);
            Color thisColor = LevelNext.GetComponent<Image>().color;
            thisColor.a = alpha;
            LevelNext.GetComponent<Image>().color = thisColor;
        }
        else Pulse = 1;
    }
}
