/*
 * Shows one room from Rooms_1 on each load, cycling through them with a PlayerPrefs index keyed by
 * Room_Naw_Save, then destroys the other rooms one per physics step.
 */
using UnityEngine;

[System.Serializable]
public class Rooms : MonoBehaviour {
	
	public GameObject[] Rooms_1 ;
	
	private int Room_Naw;
	
	private int RoomInSave;
	
	public int Room_Naw_Save;
	
	private bool DestroyRooms;
	
	private int LengthMax;
	
	private int LengthNaw;
	
	// Use this for initialization
	void Start () {
		LengthMax = Rooms_1.Length;
		if (PlayerPrefs.HasKey(Room_Naw_Save.ToString()))
			Room_Naw = PlayerPrefs.GetInt(Room_Naw_Save.ToString());
		else
			Room_Naw = 0;
		Search();
	}
	public void Search(){
		// With three rooms and a saved 3, room 0 is shown and 1 is stored, so the cycle wraps.
		if (Rooms_1.Length <= Room_Naw) {
			PlayerPrefs.SetInt(Room_Naw_Save.ToString(), 1);
			Room_Naw = 0;
		} else {
			RoomInSave = Room_Naw;
			RoomInSave++;
			PlayerPrefs.SetInt(Room_Naw_Save.ToString(), RoomInSave);
		}
		Rooms_1[Room_Naw].SetActive(true);
		DestroyRooms = true;
	}
	
	void FixedUpdate () {
		if (DestroyRooms) {
			// One room is destroyed per FixedUpdate.
			if (LengthNaw < LengthMax) {
				if (LengthNaw != Room_Naw)
					Destroy(Rooms_1[LengthNaw]);
				LengthNaw++;
			} else {
				DestroyRooms = false;
			}
		}
	}
}
