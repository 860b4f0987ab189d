/*
 * Counts starts in PlayerPrefs. It shows AddObject on every eighth start and destroys it on all
 * the others.
 */
using System;
using UnityEngine;

[Serializable]
public class Add : MonoBehaviour
{
    public GameObject AddObject;
    public int ResetAll;
    
    public void Start(){
        ResetAll = PlayerPrefs.GetInt("ResetAll");

        if(ResetAll >= 7){
            AddObject.SetActive(true);
            // Setting -1 here makes the increment below store 0, which restarts the count.
            ResetAll = -1;
        }
        else Destroy(AddObject);
        
        ResetAll++;
        PlayerPrefs.SetInt("ResetAll", ResetAll);
    }
}
