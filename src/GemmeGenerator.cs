/*
 * A clickable cell for a level editor that changes its own appearance according to the item
 * currently chosen in LevelCreator.ItemToPlace. Start records the cell's starting sprite, and
 * OnPress uses that recorded name whenever an item is removed, so the cell goes back to how it
 * first looked. Base items (Princess, thief, Wall, Bomb, Jelly, Chest/Key) replace the UISprite
 * name. Lock and Magic_Area instead show the child EnhanceSprite overlay. Left Control and Left
 * Shift adjust the shared Value counter or the gem colour, and getSprite reads the resulting base
 * sprite back.
 */
using UnityEngine;



public class GemmeGenerator : MonoBehaviour {

public int mI;
public int mJ;
/// <summary>
/// Counter shared by the Bomb and Jelly modes: it is the bomb's label number, kept at 1 or above
/// with no upper limit, and the jelly level, kept between 1 and 3; toggling a Lock or Magic_Area
/// also resets it to 1.
/// </summary>
public int Value;
/// <summary>
/// Sprite name captured in Start; every removal path writes it back, so a click that lands before
/// Start has run would restore an empty name.
/// </summary>
private string initSprite = string.Empty;

// Use this for initialization
	 void Start () {
		initSprite = GetComponent<UISprite>().spriteName;
		transform.FindChild("BombLabel").gameObject.transform.localPosition = new Vector3(36, -35, -5);
		}

// Update is called once per frame
	void Update () {

		}


	/// <summary>
	/// Reacts only to the press, not the release. Each item is handled in its own if block:
	/// Princess, thief, Wall, Bomb and Magic_Area must match exactly, while Jelly, Chest and Lock
	/// only need to appear somewhere in the chosen item name.
	/// </summary>
	void OnPress (bool pressed){
		if(pressed) {

			// Toggle pattern shared by Princess, thief and Wall: clicking a cell that already
			// shows the item restores initSprite, otherwise the item replaces whatever base sprite
			// is there; both the label and the overlay are hidden either way.
			if(LevelCreator.ItemToPlace == "Princess") {

				if(GetComponent<UISprite>().spriteName == "Princess") {
					GetComponent<UISprite>().spriteName = initSprite;
				} else {
					GetComponent<UISprite>().spriteName = LevelCreator.ItemToPlace;
				}
				transform.FindChild("BombLabel").gameObject.SetActive(false);
				transform.FindChild("EnhanceSprite").gameObject.SetActive(false);


			}
			
			if(LevelCreator.ItemToPlace == "thief") {
				
				if(GetComponent<UISprite>().spriteName == "thief") {
					GetComponent<UISprite>().spriteName = initSprite;
				} else {
					GetComponent<UISprite>().spriteName = LevelCreator.ItemToPlace;
				}
				transform.FindChild("BombLabel").gameObject.SetActive(false);
				transform.FindChild("EnhanceSprite").gameObject.SetActive(false);

			}
			
			if(LevelCreator.ItemToPlace == "Wall") {
				
				if(GetComponent<UISprite>().spriteName == "Wall") {
					GetComponent<UISprite>().spriteName = initSprite;
				} else {
					GetComponent<UISprite>().spriteName = LevelCreator.ItemToPlace;
				}
				transform.FindChild("BombLabel").gameObject.SetActive(false);
				transform.FindChild("EnhanceSprite").gameObject.SetActive(false);

			}


			if(LevelCreator.ItemToPlace == "Bomb"){
				
				// The modifier branches change the count without checking whether this cell shows
				// a bomb, and they update the label text even while the label is hidden.
				if(Input.GetKey(KeyCode.LeftControl)){

					Value ++;
					transform.FindChild("BombLabel").GetComponent<UILabel>().text = string.Empty + Value;
				} else if(Input.GetKey(KeyCode.LeftShift)){

					Value --;
					if(Value < 1){
						Value = 1;
					}
					transform.FindChild("BombLabel").GetComponent<UILabel>().text = string.Empty + Value;
				} else if(GetComponent<UISprite>().spriteName == "Bomb") {

					GetComponent<UISprite>().spriteName = initSprite;
					transform.FindChild("BombLabel").gameObject.SetActive(false);
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
				} else{ 
					// A newly placed bomb starts at count 1 with its label shown.
					Value = 1;
					GetComponent<UISprite>().spriteName = LevelCreator.ItemToPlace;
					
					transform.FindChild("BombLabel").gameObject.SetActive(true);
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
					transform.FindChild("BombLabel").GetComponent<UILabel>().text = string.Empty + Value;
				}

				   
			}


			if(LevelCreator.ItemToPlace.Contains("Jelly")){
				
				// Worked example: with Value 2, Control gives 3 and sprite "Jelly3", and a second
				// Control keeps it at 3; with Value 1, Shift stays at 1 and gives "Jelly1".
				if(Input.GetKey(KeyCode.LeftControl)){
					
					Value ++;
					if(Value >= 3){
						Value = 3;
					}
					GetComponent<UISprite>().spriteName = "Jelly" + Value;
				} else if(Input.GetKey(KeyCode.LeftShift)){
					
					Value --;
					if(Value < 1){
						Value = 1;
					}
					GetComponent<UISprite>().spriteName = "Jelly" + Value;
				} else if(GetComponent<UISprite>().spriteName.Contains("Jelly")) {
					
					GetComponent<UISprite>().spriteName = initSprite;
					transform.FindChild("BombLabel").gameObject.SetActive(false);
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
					Value = 1;
				} else{ 
					Value = 1;
					GetComponent<UISprite>().spriteName = LevelCreator.ItemToPlace;
					transform.FindChild("BombLabel").gameObject.SetActive(false);
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
				}
				
				
			}


			if(LevelCreator.ItemToPlace.Contains("Chest")){
				
				// Control always places "Chest"; a plain click clears a cell showing Chest or Key,
				// and otherwise places "Key", never "Chest".
				if(Input.GetKey(KeyCode.LeftControl)){

					GetComponent<UISprite>().spriteName = "Chest";
				} else if(GetComponent<UISprite>().spriteName.Contains("Chest") || GetComponent<UISprite>().spriteName.Contains("Key")) {
					
					GetComponent<UISprite>().spriteName = initSprite;
					transform.FindChild("BombLabel").gameObject.SetActive(false);
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
				} else{ 

					GetComponent<UISprite>().spriteName = "Key";
					transform.FindChild("BombLabel").gameObject.SetActive(false);
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
				}
				
				
			}


			if(LevelCreator.ItemToPlace.Contains("Lock")){
				
				// Control cycles the base gem colour through blue, cyan, green, orange, pink, none
				// and back to blue; any other sprite name is left unchanged, and the Lock overlay
				// is not touched.
				if(Input.GetKey(KeyCode.LeftControl)){
					
					if(GetComponent<UISprite>().spriteName == "gemBlue"){
						GetComponent<UISprite>().spriteName = "gemCyan";
					} else if(GetComponent<UISprite>().spriteName == "gemCyan"){
						GetComponent<UISprite>().spriteName = "gemGreen";
					} else if(GetComponent<UISprite>().spriteName == "gemGreen"){
						GetComponent<UISprite>().spriteName = "gemOrange";
					} else if(GetComponent<UISprite>().spriteName == "gemOrange"){
						GetComponent<UISprite>().spriteName = "gemPink";
					}  else if(GetComponent<UISprite>().spriteName == "gemPink"){
						GetComponent<UISprite>().spriteName = "gemNone";
					}  else if(GetComponent<UISprite>().spriteName == "gemNone"){
						GetComponent<UISprite>().spriteName = "gemBlue";
					} 
				} else if(transform.FindChild("EnhanceSprite").gameObject.activeSelf && transform.FindChild("EnhanceSprite").GetComponent<UISprite>().spriteName == "Lock") {
					
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
					transform.FindChild("BombLabel").gameObject.SetActive(false);
					Value = 1;
				} else{ 
					// The lock lives on the EnhanceSprite overlay and the base sprite is kept, so
					// a gem stays under it; Magic_Area uses the same overlay, so placing one
					// replaces the other.
					Value = 1;
					transform.FindChild("EnhanceSprite").GetComponent<UISprite>().spriteName = "Lock";
					transform.FindChild("EnhanceSprite").gameObject.SetActive(true);
					transform.FindChild("BombLabel").gameObject.SetActive(false);
				}
				
				
			}


			if(LevelCreator.ItemToPlace == "Magic_Area") {
				
				// Removes the overlay only when it currently shows Magic_Area; an active Lock
				// overlay is instead overwritten with Magic_Area.
				if(transform.FindChild("EnhanceSprite").gameObject.activeSelf && transform.FindChild("EnhanceSprite").GetComponent<UISprite>().spriteName == "Magic_Area") {
					
					transform.FindChild("EnhanceSprite").gameObject.SetActive(false);
					transform.FindChild("BombLabel").gameObject.SetActive(false);
					Value = 1;
				} else{ 
					Value = 1;
					transform.FindChild("EnhanceSprite").GetComponent<UISprite>().spriteName = "Magic_Area";
					transform.FindChild("EnhanceSprite").gameObject.SetActive(true);
					transform.FindChild("BombLabel").gameObject.SetActive(false);
				}
				
				
			}


		}
		
	}

	/// <summary>
	/// Returns only the base sprite name; the overlay and Value are not included.
	/// </summary>
	public string getSprite(){
		return GetComponent<UISprite>().spriteName;
	}


}
