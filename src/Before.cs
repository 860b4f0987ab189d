/*
 * Makes BeforeText visible when TapLeaders runs, and nothing here hides it again.
 */
using System;
using UnityEngine;

[Serializable]
public class Before : MonoBehaviour
{

    public GameObject BeforeText;
    

    public void TapLeaders(){
        BeforeText.SetActive(true);
    }
}
