/*
 * Drives a run once enabled. The player object first slides left until its x is no longer
 * positive. Meanwhile, each physics step moves the whole Rooms object left or down by Speed, and a
 * tap flips the direction. After a 0.57 second delay, taps are accepted and the distance moved is
 * added to ScoreTrans, which PlayerControl reads at game over. Update uses the integer score to
 * activate each next room of the current level ahead of time and destroy the previous one,
 * following a fixed schedule.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class PlayerDoing : MonoBehaviour
{
	public GameObject Rooms;
	/// <summary>
	/// Overwritten in Start according to the level, so the Inspector value is not used.
	/// </summary>
	public float Speed;
	public GameObject PlayerObj;
	public float ScoreTrans;
	/// <summary>
	/// False moves the rooms along x, true moves them along y; each accepted tap flips it.
	/// </summary>
	bool TransformGo;

	int ScoreInt;
	public RectTransform Text_ScoreGame;

	bool TapsOn;
	bool ScoreActivity;

	/// <summary>
	/// Stage counter from 0 to 8 for the room schedule; each stage fires once, and nothing further
	/// happens after stage 8.
	/// </summary>
	int RoomNoLoop;
	int ThisLevel;


	public GameObject Room_1;
	public GameObject Room_2;
	public GameObject Room_3;
	public GameObject Room_4;
	public GameObject Room_5;

	public GameObject Room_11;
	public GameObject Room_12;
	public GameObject Room_13;
	public GameObject Room_14;
	public GameObject Room_15;

	public GameObject Room_21;
	public GameObject Room_22;
	public GameObject Room_23;
	public GameObject Room_24;
	public GameObject Room_25;

	public GameObject Room_31;
	public GameObject Room_32;
	public GameObject Room_33;
	public GameObject Room_34;
	public GameObject Room_35;

	bool OnePlayer;

	// Use this for initialization
	public IEnumerator Start ()
	{
		if (PlayerPrefs.HasKey ("ThisLvl"))
			ThisLevel = PlayerPrefs.GetInt ("ThisLvl");
		else {
			ThisLevel = 1;
			PlayerPrefs.SetInt ("ThisLvl", ThisLevel);
		}

		// Levels below 3 move 0.087 per physics step and later levels 0.107, which also makes the
		// score grow faster.
		if (ThisLevel < 3)
			Speed = 0.087f;
		else
			Speed = 0.107f;

		// Start runs as a coroutine, so movement begins at once, but taps and scoring wait 0.57
		// seconds.
		yield return new WaitForSeconds (0.57f);


		TapsOn = true;
		ScoreActivity = true;
	}
	
	public void FixedUpdate ()

	{
		// Moves the player by Speed per step while its x is positive; once it reaches 0 or less,
		// OnePlayer stops this for good.
		if (!OnePlayer) {  
			if (PlayerObj.transform.position.x > 0) 
				PlayerObj.transform.position = new Vector3 (PlayerObj.transform.position.x - Speed, 
			                                           PlayerObj.transform.position.y, 
			                                           PlayerObj.transform.position.z);
			else
				OnePlayer = true;
		} 
		if (TransformGo == true) {

			Rooms.transform.position = new Vector3 (
				Rooms.transform.position.x, 
				Rooms.transform.position.y - Speed, 
				Rooms.transform.position.z);
		} else
			Rooms.transform.position = new Vector3 (
				Rooms.transform.position.x - Speed, 
				Rooms.transform.position.y, 
				Rooms.transform.position.z);
		
		if (ScoreActivity) {
			// The score is the distance moved: each step adds Speed, for example 0.087 at level 1.
			ScoreTrans = ScoreTrans + Speed;
			ScoreInt = (int)ScoreTrans;

			
			
		}
		// The text is refreshed every step, so it shows 0 until scoring starts.
		Text_ScoreGame.GetComponent<Text> ().text = ScoreInt.ToString();
	}

	public void OnMouseDown ()
	{



		// The else belongs to the inner if, so taps before TapsOn is set change nothing.
		if (TapsOn == true)
		if (TransformGo == true)
			TransformGo = false;
		else
			TransformGo = true;
	}



	
	// Update is called once per frame
	public void Update ()
	{

		// Also catches a level of 0 or below; levels above 4 match no block and never change
		// rooms.
		if (ThisLevel <= 1) {


			// The next room is shown once the score passes 170 + 200k, and the previous room is
			// destroyed 37 points later (207, 407 and so on). Each check reads the stage set just
			// above it, so one frame can advance several stages if the score has passed several
			// thresholds.
			if (RoomNoLoop == 0 && ScoreInt > 170) {
				Room_2.SetActive (true);
				RoomNoLoop = 1;
			}
			if (RoomNoLoop == 1 && ScoreInt > 207) {
				Destroy (Room_1);
				RoomNoLoop = 2;
			}


			if (RoomNoLoop == 2 && ScoreInt > 370) {
				Room_3.SetActive (true);
				RoomNoLoop = 3;
			}
			if (RoomNoLoop == 3 && ScoreInt > 407) {
				Destroy (Room_2);
				RoomNoLoop = 4;
			}
			if (RoomNoLoop == 4 && ScoreInt > 570) {
				Room_4.SetActive (true);
				RoomNoLoop = 5;
			}
			if (RoomNoLoop == 5 && ScoreInt > 607) {
				Destroy (Room_3);
				RoomNoLoop = 6;
			}
			if (RoomNoLoop == 6 && ScoreInt > 770) {
				Room_5.SetActive (true);
				RoomNoLoop = 7;
			}
			if (RoomNoLoop == 7 && ScoreInt > 807) {
				Destroy (Room_4);
				RoomNoLoop = 8;
			}
		
		
		}

		// Same schedule as level 1, applied to rooms 11 to 15.
		if (ThisLevel == 2) {
			if (RoomNoLoop == 0 && ScoreInt > 170) {
				Room_12.SetActive (true);
				RoomNoLoop = 1;
			}
			if (RoomNoLoop == 1 && ScoreInt > 207) {
				Destroy (Room_11);
				RoomNoLoop = 2;
			}
			
			
			if (RoomNoLoop == 2 && ScoreInt > 370) {
				Room_13.SetActive (true);
				RoomNoLoop = 3;
			}
			if (RoomNoLoop == 3 && ScoreInt > 407) {
				Destroy (Room_12);
				RoomNoLoop = 4;
			}
			if (RoomNoLoop == 4 && ScoreInt > 570) {
				Room_14.SetActive (true);
				RoomNoLoop = 5;
			}
			if (RoomNoLoop == 5 && ScoreInt > 607) {
				Destroy (Room_13);
				RoomNoLoop = 6;
			}
			if (RoomNoLoop == 6 && ScoreInt > 770) {
				Room_15.SetActive (true);
				RoomNoLoop = 7;
			}
			if (RoomNoLoop == 7 && ScoreInt > 807) {
				Destroy (Room_14);
				RoomNoLoop = 8;
			}
		
		
		}
		// Same schedule, applied to rooms 21 to 25.
		if (ThisLevel == 3) {
			if (RoomNoLoop == 0 && ScoreInt > 170) {
				Room_22.SetActive (true);
				RoomNoLoop = 1;
			}
			if (RoomNoLoop == 1 && ScoreInt > 207) {
				Destroy (Room_21);
				RoomNoLoop = 2;
			}
			
			
			if (RoomNoLoop == 2 && ScoreInt > 370) {
				Room_23.SetActive (true);
				RoomNoLoop = 3;
			}
			if (RoomNoLoop == 3 && ScoreInt > 407) {
				Destroy (Room_22);
				RoomNoLoop = 4;
			}
			if (RoomNoLoop == 4 && ScoreInt > 570) {
				Room_24.SetActive (true);
				RoomNoLoop = 5;
			}
			if (RoomNoLoop == 5 && ScoreInt > 607) {
				Destroy (Room_23);
				RoomNoLoop = 6;
			}
			if (RoomNoLoop == 6 && ScoreInt > 770) {
				Room_25.SetActive (true);
				RoomNoLoop = 7;
			}
			if (RoomNoLoop == 7 && ScoreInt > 807) {
				Destroy (Room_24);
				RoomNoLoop = 8;
			}
		}
		// Same schedule, applied to rooms 31 to 35.
		if (ThisLevel == 4) {
			if (RoomNoLoop == 0 && ScoreInt > 170) {
				Room_32.SetActive (true);
				RoomNoLoop = 1;
			}
			if (RoomNoLoop == 1 && ScoreInt > 207) {
				Destroy (Room_31);
				RoomNoLoop = 2;
			}
			
			
			if (RoomNoLoop == 2 && ScoreInt > 370) {
				Room_33.SetActive (true);
				RoomNoLoop = 3;
			}
			if (RoomNoLoop == 3 && ScoreInt > 407) {
				Destroy (Room_32);
				RoomNoLoop = 4;
			}
			if (RoomNoLoop == 4 && ScoreInt > 570) {
				Room_34.SetActive (true);
				RoomNoLoop = 5;
			}
			if (RoomNoLoop == 5 && ScoreInt > 607) {
				Destroy (Room_33);
				RoomNoLoop = 6;
			}
			if (RoomNoLoop == 6 && ScoreInt > 770) {
				Room_35.SetActive (true);
				RoomNoLoop = 7;
			}
			if (RoomNoLoop == 7 && ScoreInt > 807) {
				Destroy (Room_34);
				RoomNoLoop = 8;
			}
		}
	
	}
}
