/*
 * Works as a tappable button. With Retry set, a click fades BlackFon's Image to opaque over
 * several frames and then reloads scene 0. With RateGame set, a click opens a store page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameOverTap : MonoBehaviour
{
    public bool Retry;
    public bool RateGame;

    public RectTransform BlackFon;
    public GameObject Black;
    
    bool BoolGameOver;
    bool OneGo;


    public void OnMouseDown(){
        if(Retry) BoolGameOver = true;
        if(RateGame) Application.OpenURL("https://play.google.com/store/apps/details?id=com.TalvaTec.Zigzag");
    }

    public void Update(){
        if(BoolGameOver){
            // OneGo stops Black from being activated again on every fade frame.
            if(!OneGo){
                Black.SetActive(true);
                OneGo = true;
            }

            if (BlackFon.GetComponent<Image>().color.a < 1){
                // Adding 0.037 per frame takes alpha from 0 to at least 1 in 28 frames, and the
                // frame after that reloads.
                float alphaC = (BlackFon.GetComponent<Image>().color.a + 0.037f);
                Color thisColorC = BlackFon.GetComponent<Image>().color;
                thisColorC.a = alphaC;
                BlackFon.GetComponent<Image>().color = thisColorC;
            }
            else{
                BoolGameOver = false;
                Application.LoadLevel(0);
            }
        }
    }
}
