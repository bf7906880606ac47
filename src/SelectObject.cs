using UnityEngine;

/// <summary>
/// Shows a marker on the currently chosen piece and writes the clicked piece into GameData; only
/// one instance should be master.
/// </summary>
public class SelectObject : MonoBehaviour{
	
	public enum ObjectType{
		cube,polygon
	}
	
	public ObjectType type;
	public GameObject accept_cube,accept_polygon;
	public bool master;
	
	private bool first;
	private int wait;
	
	void Awake(){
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
			// Counts two Update frames before the master hides both markers; SetActive then
			// reshows the right one next frame.
			if (wait == 0)
			{
				accept_cube.SetActive(false);
				accept_polygon.SetActive(false);
				first = false;
			}			
				
		}
	}
	
	
	void SetActive(){
		// Enum values double as the stored int, so reordering ObjectType changes the meaning of
		// saved data.
		if (!accept_cube.activeSelf && GameData.game_object == (int)ObjectType.cube)
		{
			accept_cube.SetActive(true);
			accept_polygon.SetActive(false);
		}
		if (!accept_polygon.activeSelf && GameData.game_object == (int)ObjectType.polygon)
		{
			accept_cube.SetActive(false);
			accept_polygon.SetActive(true);
		}
	}
	
	void OnMouseUp(){
		if (type == ObjectType.cube)
			GameData.game_object = (int)ObjectType.cube;
		else 
			GameData.game_object = (int)ObjectType.polygon;
		
	}
}
