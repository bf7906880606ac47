/*
 * Keeps three checkmark objects in step with GameData.game_difficulty and lets a click on this
 * button change that value. Each frame SetActive shows the mark for the stored value and hides the
 * others. A release over the button writes its own difficulty. The master instance hides all marks
 * once at start.
 */
using UnityEngine;

public class SetupDifficulty : MonoBehaviour{

	
	public enum DifficultyType{
		easy,normal,hard
	}
	public DifficultyType type;
	public bool master;

	
	private GameObject accept_easy, accept_normal, accept_hard;
	private bool over;
	
	private bool first;
	private int wait;
	
	void Awake(){
		accept_easy = GameObject.Find("Accept Easy");
		accept_normal = GameObject.Find("Accept Normal");
		accept_hard = GameObject.Find("Accept Hard");
		over = false;
		first = true;
		wait = 2;
	}
	
	void Update () {
		SetActive ();
		//make sure that the pressale are set, only once
		if (master && first)
		{			
			//need to wait a little bit because of the mouse up event
			wait--;
			// wait starts at 2, so this runs on the second Update. SetActive already ran this
			// frame, so the matching mark reappears on the next frame.
			if (wait == 0)
			{
				accept_easy.SetActive(false);
				accept_normal.SetActive(false);
				accept_hard.SetActive(false);
				first = false;
			}			
				
		}
	}
	
	
	void SetActive(){
		// Each branch acts only while its mark is hidden. A value outside 0 to 2 leaves all marks
		// as they are.
		if (!accept_easy.activeSelf && GameData.game_difficulty == (int)DifficultyType.easy)
		{
			accept_easy.SetActive(true);
			accept_normal.SetActive(false);
			accept_hard.SetActive(false);
		}
		if (!accept_normal.activeSelf && GameData.game_difficulty == (int)DifficultyType.normal)
		{
			accept_easy.SetActive(false);
			accept_normal.SetActive(true);
			accept_hard.SetActive(false);
		}
		if (!accept_hard.activeSelf && GameData.game_difficulty == (int)DifficultyType.hard)
		{
			accept_easy.SetActive(false);
			accept_normal.SetActive(false);
			accept_hard.SetActive(true);
		}
	}
	
	void OnMouseEnter(){
		over = true;
	}
	
	void OnMouseExit(){
		over = false;
	}	
	
	void OnMouseUp(){
		// over holds only between enter and exit, so a release away from the button does nothing.
		if (over){
			if (type == DifficultyType.easy)
				GameData.game_difficulty = (int)DifficultyType.easy;
			else if (type == DifficultyType.normal)
				GameData.game_difficulty = (int)DifficultyType.normal;
			else 
				GameData.game_difficulty = (int)DifficultyType.hard;
		}
	}
}
