/*
 * Reads ThisLvl from PlayerPrefs, storing 1 when the key is missing, and gives Bord the matching
 * one of four sprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class LidersSett : MonoBehaviour
{
    public Sprite Sprite_1;
    public Sprite Sprite_2;
    public Sprite Sprite_3;
    public Sprite Sprite_4;

    public RectTransform Bord;

    int ThisLvl;

    public void Start(){
        if(PlayerPrefs.HasKey("ThisLvl")) ThisLvl = PlayerPrefs.GetInt("ThisLvl");
        else{
            ThisLvl = 1;
            PlayerPrefs.SetInt("ThisLvl", ThisLvl);
        }

        // Values outside 1 to 4 match no check and leave Bord's sprite as it was set in the scene.
        if(ThisLvl == 1) Bord.GetComponent<Image>().sprite = Sprite_1;
        if(ThisLvl == 2) Bord.GetComponent<Image>().sprite = Sprite_2;
        if(ThisLvl == 3) Bord.GetComponent<Image>().sprite = Sprite_3;
        if(ThisLvl == 4) Bord.GetComponent<Image>().sprite = Sprite_4;
    }
}
