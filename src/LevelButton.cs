/*
 * A level map button that shows its number and picks one of three looks by comparing LevelNumber
 * with Values.LastLevelUnlocked: locked above it, current at it, done below it with zero to three
 * stars from Values.GetStar. Init runs on every OnEnable, so progress is shown again whenever the
 * map is re-enabled.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

	public GUI_Texture Icon1;
	public GUI_Texture Icon2;
	public GUI_Texture Star1;
	public GUI_Texture Star2;
	public GUI_Texture Star3;
	
	public UILabel LabelLvl;
	
	public int LevelNumber;

  
	
	public void Init (){
		LabelLvl.text = string.Empty + LevelNumber;
		gameObject.name = "btn_lvl"+LevelNumber;
        // Loads the player prefs values first if they are not set up yet, so the comparisons below
        // do not read a null value.
        if (Values.LastLevelUnlocked == null) {
          Values.InitPlayerPrefs();  
        }
		// For example, with LastLevelUnlocked 5, level 6 is locked, level 5 is current and level 3
		// is done.
		if( Values.LastLevelUnlocked.val < LevelNumber){
			SetLocked();
		}else if(Values.LastLevelUnlocked.val == LevelNumber){
			SetLevelAct();
		}else{
			SetLevelDone();
		}
	}
	
	void SetLocked (){
		Icon1.gameObject.SetActive(true);
		Icon1.InnerWidth = 50;
		Icon1.InnerHeight = 50;
		Icon1.Texture = MenuManager.Instance.levelPointB;
		Icon2.gameObject.SetActive(false);
		LabelLvl.gameObject.SetActive(true);
		LabelLvl.color = Color.white;


		Star1.gameObject.SetActive(false);
		Star2.gameObject.SetActive(false);
		Star3.gameObject.SetActive(false);

	}
	
	/// <summary>
	/// The current level stacks a 45-unit Icon2 on top of the 70-unit Icon1, and shows no stars.
	/// </summary>
	void SetLevelAct (){


		LabelLvl.gameObject.SetActive(true);
		
		Icon1.gameObject.SetActive(true);
		Icon1.InnerWidth = 70;
		Icon1.InnerHeight = 70;
		Icon1.Texture = MenuManager.Instance.levelPointA;
		Icon2.gameObject.SetActive(true);
		Icon2.Texture = MenuManager.Instance.levelPointA;
		
		LabelLvl.color = new Color (149f / 255f, 101f / 255f, 66f / 255f, 255f / 255f);
		Icon2.InnerWidth = 45;
		Icon2.InnerHeight = 45;
		Star1.gameObject.SetActive(false);
		Star2.gameObject.SetActive(false);
		Star3.gameObject.SetActive(false);

	}
	
	void SetLevelDone (){
		Icon1.gameObject.SetActive(true);

		LabelLvl.gameObject.SetActive(true);
		LabelLvl.color = new Color (149f / 255f, 101f / 255f, 66f / 255f, 255f / 255f);
		Icon1.InnerWidth = 70;
		Icon1.InnerHeight = 70;
		Icon1.Texture = MenuManager.Instance.levelPointA;
		Icon2.gameObject.SetActive(false);
		
		// A star count outside 0 to 3 matches no branch and leaves the stars as they were.
		if(Values.GetStar(LevelNumber) == 1){
			Star1.gameObject.SetActive(true);
			Star2.gameObject.SetActive(false);
			Star3.gameObject.SetActive(false);
		}else if(Values.GetStar(LevelNumber) == 2){
			Star1.gameObject.SetActive(true);
			Star2.gameObject.SetActive(true);
			Star3.gameObject.SetActive(false);
		}else if(Values.GetStar(LevelNumber) == 3){
			Star1.gameObject.SetActive(true);
			Star2.gameObject.SetActive(true);
			Star3.gameObject.SetActive(true);
		}else if(Values.GetStar(LevelNumber) == 0){
			Star1.gameObject.SetActive(false);
			Star2.gameObject.SetActive(false);
			Star3.gameObject.SetActive(false);
		}
	}

    void OnEnable()
    {
        Init();
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void scaleMeUp(){
		// Only unlocked levels grow on hover; scaleMeDown always resets the scale.
		if (Values.LastLevelUnlocked.val >= LevelNumber) {
			transform.localScale = new Vector3(1.2f, 1.2f, 1);
		}
	}

	public void scaleMeDown(){
		transform.localScale = new Vector3(1, 1, 1);
	}

}
