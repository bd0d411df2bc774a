/*
 * Drives piece selection and movement on a board of UI cells with four rows and three columns. A
 * click on a unit makes it the current item on ButtonManager and tints the TARGET overlay of each
 * cell it may reach. A later click on a tinted cell hands the unit to FixedUpdate, which glides it
 * there and then calls updateUnitInfo. That method parents the unit into the cell and turns any
 * opposing non-king unit in it to the mover's side, or starts a spin-and-shrink animation of a
 * taken king that ends in game over, then marks the last moved cell and updates the turn. The
 * ready-to-go flag and current item live on ButtonManager and link the selecting click to the
 * moving click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class MouseUpManager : MonoBehaviour, IPointerClickHandler {

	/// <summary>
	/// Taken from the target object in Start; every turn query, selection and side change goes
	/// through it.
	/// </summary>
	private ButtonManager buttonManager;
	/// <summary>
	/// Must carry a ButtonManager component, which Start reads into buttonManager.
	/// </summary>
	public GameObject target;

	/// <summary>
	/// True while fromObj glides toward toObj; FixedUpdate clears it on arrival.
	/// </summary>
	private bool isAnimation = false;
	/// <summary>
	/// True while a taken king spins and scales; FixedUpdate clears it and calls SetGameOver once
	/// the king has shrunk away.
	/// </summary>
	private bool isAnimationKing = false;


	/// <summary>
	/// The unit being moved, or during the king animation the taken king.
	/// </summary>
	private GameObject fromObj;
	/// <summary>
	/// Destination cell for the glide; updateUnitInfo reads its name for the landing coordinates.
	/// </summary>
	private GameObject toObj;

	/// <summary>
	/// Degrees of z rotation added to the king each fixed step; starts at 10 and rises by one every
	/// TimeDelta seconds.
	/// </summary>
	private float deltaPlus;
	/// <summary>
	/// Rate factor for the king's scale change; rises by 0.2 each fixed step, plus one more when
	/// the king turns from growing to shrinking.
	/// </summary>
	private float deltaMulti;
	/// <summary>
	/// Time.time after which deltaPlus is next raised; TimeDelta is the spacing between raises.
	/// </summary>
	private float nextTime;
	private float TimeDelta;
	/// <summary>
	/// Three times the king's rect width, stored when a king is taken.
	/// </summary>
	private float kingOriginSize;
	/// <summary>
	/// True during the king's growth phase; the shrink-to-game-over check runs only once it is
	/// false.
	/// </summary>
	private bool isFirstTime = false;
	/// <summary>
	/// Sign of the king's scale change: 1 while growing, -1 while shrinking.
	/// </summary>
	private float op1;
	/// <summary>
	/// Static, so every instance shares one grid, indexed [row][column] with rows 0–3 and columns
	/// 0–2; each instance's Start rebuilds it.
	/// </summary>
	private static GameObject[][] cellList;
	/// <summary>
	/// All TARGET overlays in the scene, used to clear every highlight at once.
	/// </summary>
	private static GameObject[] targetList;
	/// <summary>
	/// Translucent tint put on the cell a unit last landed in.
	/// </summary>
	private Color32 lastMovedColor = new Color32 (255, 0, 255, 125);

	/// <summary>
	/// Zero-based row and column the moving unit came from, or -1 for both when it came from a
	/// panel; passed to moveUnitForAI.
	/// </summary>
	private int fromR;
	private int fromC;


	// Use this for initialization
	void Start () {
		buttonManager = target.GetComponent<ButtonManager> ();
		// Starting values for the king animation: 10 degrees of spin per step, spin raised every
		// 0.2 s, and a scale rate of 1.
		deltaPlus = 10;
		TimeDelta = 0.2f;
		deltaMulti = 1;

		// Tagged objects are gathered once here, so overlays or cells added later are not seen.
		targetList = GameObject.FindGameObjectsWithTag ("TARGET");
		GameObject[] _cells =  GameObject.FindGameObjectsWithTag ("CELL");

		// A cell named "colRC" goes to [R-1][C-1]; for example, "col32" goes to [2][1]. Cells with
		// other names are skipped, and a missing name leaves its slot null.
		cellList = new GameObject[4][];
		cellList [0] = new GameObject[3];
		cellList [1] = new GameObject[3];
		cellList [2] = new GameObject[3];
		cellList [3] = new GameObject[3];
		for (int i = 0; i < _cells.Length; i++) {
			if (_cells [i].name == "col11") {
				cellList [0] [0] = _cells [i];
			} else if (_cells [i].name == "col12") {
				cellList [0] [1] = _cells [i];
			} else if (_cells [i].name == "col13") {
				cellList [0] [2] = _cells [i];
			} else if (_cells [i].name == "col21") {
				cellList [1] [0] = _cells [i];
			} else if (_cells [i].name == "col22") {
				cellList [1] [1] = _cells [i];
			} else if (_cells [i].name == "col23") {
				cellList [1] [2] = _cells [i];
			} else if (_cells [i].name == "col31") {
				cellList [2] [0] = _cells [i];
			} else if (_cells [i].name == "col32") {
				cellList [2] [1] = _cells [i];
			} else if (_cells [i].name == "col33") {
				cellList [2] [2] = _cells [i];
			} else if (_cells [i].name == "col41") {
				cellList [3] [0] = _cells [i];
			} else if (_cells [i].name == "col42") {
				cellList [3] [1] = _cells [i];
			} else if (_cells [i].name == "col43") {
				cellList [3] [2] = _cells [i];
			}
		}
	}

	/// <summary>
	/// Runs both animations at the fixed physics rate; they use separate flags and can both run in
	/// the same step.
	/// </summary>
	void FixedUpdate(){
		if (isAnimation && fromObj != null && toObj != null) {
			// Each step covers a third of the remaining gap, so a 90-unit gap shrinks to 60, then
			// 40, then about 26.7, easing out instead of moving at constant speed.
			float nextX = fromObj.transform.position.x - (fromObj.transform.position.x - toObj.transform.position.x) / 3;
			float nextY = fromObj.transform.position.y - (fromObj.transform.position.y - toObj.transform.position.y) / 3;

			// z is copied from the destination so the unit ends on the cell's plane.
			fromObj.transform.position = new Vector3 (nextX,nextY,toObj.transform.position.z);

			// Steps of one third never close the gap completely, so below 0.1 the unit is snapped
			// onto the cell and updateUnitInfo settles the move.
			if (Vector3.Distance (fromObj.transform.position, toObj.transform.position) < 0.1) {
				fromObj.transform.position = toObj.transform.position;
				isAnimation = false;
				updateUnitInfo ();
			}
		}

		if (isAnimationKing) {
			// Raises the spin by one degree per step every TimeDelta seconds, so the king turns
			// faster the longer it spins.
			if (Time.time > nextTime) {
				nextTime = Time.time + TimeDelta;
				deltaPlus++;
			}

			// Growth phase: once the scale passes 3, the sign flips to shrinking, deltaMulti gets
			// an extra boost, and isFirstTime ends so the end check below can fire.
			if (isFirstTime) {
				if (fromObj.transform.localScale.x > 3) {
					op1 = -1;
					deltaMulti++;
					isFirstTime = false;
				} else {
					deltaMulti+= 0.2f;
				}
			} else {
				deltaMulti+= 0.2f;
			}

			// Ends the animation once the shrinking king reaches scale 0.1. Its rotation and scale
			// are reset, it is detached from the temporary parent, and ButtonManager is told the
			// game is over.
			if (!isFirstTime) {
				if (fromObj.transform.localScale.x <= 0.1) {
					isAnimationKing = false;
					fromObj.transform.rotation = Quaternion.identity;
					// A Vector2 assigned here becomes a Vector3 with z set to 0.
					fromObj.transform.localScale = new Vector2 (1, 1);
					fromObj.transform.parent = null;
					print ("gameOver1");
					buttonManager.SetGameOver ();
					return;
				}
			}
			// Scale changes by deltaMulti × op1 per second; with deltaMulti at 2 and a 0.02 s
			// step, x and y grow by 0.04 per step in the growth phase.
			fromObj.transform.localScale = new Vector2 (fromObj.transform.localScale.x + deltaMulti*op1 * Time.deltaTime, fromObj.transform.localScale.y + deltaMulti*op1 * Time.deltaTime);
			fromObj.transform.Rotate (new Vector3 (0, 0, deltaPlus));
		}
	}

	/// <summary>
	/// Settles a finished glide. The board work runs only when toObj is a board cell, whose name
	/// "colRC" gives the landing row and column; for example, "col41" gives tr 3 and tc 0. Whatever
	/// the destination, it ends by clearing ready-to-go and every target tint.
	/// </summary>
	void updateUnitInfo(){
		if(toObj.name.Contains("col")){
			int tr = int.Parse(toObj.name.ToCharArray()[3]+"")-1;
			int tc = int.Parse(toObj.name.ToCharArray()[4]+"")-1;

			// Reports the move with the stored origin, which is -1, -1 for a unit that came from a
			// panel.
			buttonManager.moveUnitForAI (fromR, fromC, tr, tc);

			// The two branches mirror each other: on this side's turn red moves and green units in
			// the cell are taken; otherwise green moves and red units are taken.
			if (buttonManager.GetIsMyTurn ()) {
				// A YouJa1 landing in row 0 has child 1 moved to the front when that child is
				// jaImage. checkTogo reads the name at child index 1 to pick this unit's move set,
				// so the reorder changes which set it gets.
				if (buttonManager.getCurItem ().name.Contains ("YouJa1")) {
					if (tr == 0) {
						Transform top = buttonManager.getCurItem ().transform.GetChild (1);
						if (top.name == "jaImage") {
							buttonManager.getCurItem ().transform.GetChild (1).SetSiblingIndex (0);
						}
					}
				}
				// Sets the from-panel flag on ButtonManager from the unit's current parent name.
				if (buttonManager.getCurItem ().transform.parent!=null && buttonManager.getCurItem ().transform.parent.name.Contains ("Panel")) {
					buttonManager.GetOriginSize ();
					buttonManager.SetIsFromPrsion (true);
				} else {
					buttonManager.SetIsFromPrsion (false);
				}
				// The unit goes to sibling index 1 in the cell; the TARGET overlay is then moved
				// to index 2, so it draws above the unit in the UI.
				buttonManager.getCurItem ().transform.position = toObj.transform.position;	
				buttonManager.getCurItem ().transform.parent = toObj.transform;
				buttonManager.getCurItem ().transform.SetSiblingIndex (1);

				// remove target and opposite unit
				Transform[] ts = toObj.GetComponentsInChildren<Transform> ();

				// GetComponentsInChildren walks the cell and all its descendants, including the
				// unit just placed. That unit's tag differs from the one tested, so it is never
				// taken.
				for (int i = 0; i < ts.Length; i++) {
					if (ts [i].tag == "TARGET") {
						ts [i].SetSiblingIndex (2);
					}
						
					if (ts [i].tag == "GREEN_UNIT") {
						// Taking the king records the winner (the turn label text in online mode,
						// else "RED"). The king becomes fromObj for the spin animation, which is
						// free to reuse because the glide has finished; it is detached to the
						// temporary parent with its shadow off.
						if (ts [i].name.Contains ("King")) {
							if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE) {
								buttonManager.SetGameOverBool (true,buttonManager.myTurn.GetComponentInChildren<Text>().text);
							}else{
								buttonManager.SetGameOverBool (true,"RED");
							}
							isFirstTime = true;
							op1 = 1;
							fromObj = ts [i].gameObject;
							print ("fromObj.transform.parent.name " + fromObj.transform.parent.name);
							// The king's origin cell gives fromR and fromC, or -1 when its parent
							// is not a cell.
							if(fromObj.transform.parent.name.Contains("col")){
							
							fromR = int.Parse(fromObj.transform.parent.name.ToCharArray()[3]+"")-1;
							fromC = int.Parse(fromObj.transform.parent.name.ToCharArray()[4]+"")-1;
							}else{
								fromR = -1;
								fromC = -1;
							}
							kingOriginSize = ts [i].transform.GetComponent<RectTransform> ().rect.width * 3;
							fromObj.transform.parent = buttonManager.GetTempParent ().transform;

							Shadow ss = ts [i].GetComponentInChildren<Shadow>();
							ss.enabled = false;
							buttonManager.PlayKingDie ();
							isAnimationKing = true;
						} else {
							// A taken unit changes sides: "Other" becomes "You" in its name, and a
							// Ja1 gets its huImage child moved to the front. It then takes this
							// side's colour and the RED_UNIT tag, and is detached and handed to
							// AddRedUnit. The tag changes after this element's tests, so the loop
							// does not act on it twice.
							ts [i].transform.name = ts [i].transform.name.Replace ("Other", "You");
							if (ts [i].transform.name.Contains ("Ja1")) {
								Transform t = ts [i].transform.GetChild (1);
								if (t.name == "huImage") {
									ts [i].transform.GetChild (1).SetSiblingIndex (0);
								}
							}
							ts [i].transform.GetComponent<Image> ().color = buttonManager.getMyColor ();
							ts [i].tag = "RED_UNIT";
							print ("remove : " + ts [i].transform.name);
							ts [i].transform.parent = null;
							buttonManager.AddRedUnit (ts [i].gameObject);
						}


					}

				}

				// While the king animation runs, the turn is not handed over; the game-over path
				// in FixedUpdate continues from there.
				if (isAnimationKing == false) {
					buttonManager.SetOtherTurn ();		
				}
				buttonManager.ReorganaizeRed ();

			} else {
				// Mirror of the branch above for the other side, whose forward direction runs
				// toward row 3.
				if (buttonManager.getCurItem ().name.Contains ("OtherJa1")) {
					if (tr == 3) {
						Transform top = buttonManager.getCurItem ().transform.GetChild (1);
						if (top.name == "jaImage") {
							buttonManager.getCurItem ().transform.GetChild (1).SetSiblingIndex (0);
						}
					}
				}
				if (buttonManager.getCurItem ().transform.parent!=null && buttonManager.getCurItem ().transform.parent.name.Contains ("Panel")) {
					buttonManager.GetOriginSize ();
					buttonManager.SetIsFromPrsion (true);
				} else {
					buttonManager.SetIsFromPrsion (false);
				}
				buttonManager.getCurItem ().transform.position = toObj.transform.position;	
				buttonManager.getCurItem ().transform.parent = toObj.transform;
				buttonManager.getCurItem ().transform.SetSiblingIndex (1);
				buttonManager.ReorganaizeGreen ();

				Transform[] ts = toObj.GetComponentsInChildren<Transform> ();
				// This scan stops at the first TARGET transform, so only units listed before it
				// are examined.
				for (int i = 0; i < ts.Length; i++) {
					if (ts [i].tag == "TARGET") {
						ts [i].SetSiblingIndex (2);
						break;
					}
					if (ts [i].tag == "RED_UNIT") {
						if (ts [i].name.Contains ("King")) {
							if (ApplicationModel.MODE == ApplicationModel.MULTI_ONLINE) {
								buttonManager.SetGameOverBool (false,buttonManager.otherTurn.GetComponentInChildren<Text>().text);
							}else{
								buttonManager.SetGameOverBool (false,"GREEN");
							}
							isFirstTime = true;
							op1 = 1;
							fromObj = ts [i].gameObject;
							if(fromObj.transform.parent.name.Contains("col")){
								
								fromR = int.Parse(fromObj.transform.parent.name.ToCharArray()[3]+"")-1;
								fromC = int.Parse(fromObj.transform.parent.name.ToCharArray()[4]+"")-1;
							}
							kingOriginSize = ts [i].transform.GetComponent<RectTransform> ().rect.width * 3;
							fromObj.transform.parent = buttonManager.GetTempParent ().transform;
							Shadow ss = ts [i].GetComponentInChildren<Shadow>();
							ss.enabled = false;
							buttonManager.PlayKingDie ();
							isAnimationKing = true;
						} else {
							// A taken red unit becomes green: "You" changes to "Other" in its
							// name, its colour and tag switch, and AddGreenUnit receives it.
							ts [i].transform.name = ts [i].transform.name.Replace ("You", "Other");
							if (ts [i].transform.name.Contains ("Ja1")) {
								Transform t = ts [i].transform.GetChild (1);
								if (t.name == "huImage") {
									ts [i].transform.GetChild (1).SetSiblingIndex (0);
								}
							}
							
							ts [i].transform.GetComponent<Image> ().color = buttonManager.getOthersColor ();
							ts [i].tag = "GREEN_UNIT";
							print ("remove : " + ts [i].transform.name);
							ts [i].transform.parent = null;
							buttonManager.AddGreenUnit (ts [i].gameObject);
						}



					}

				}
				buttonManager.ReorganaizeGreen ();
				buttonManager.SetMyTurn ();


			}
			// set last cell info
			buttonManager.SetLastMovedCell(cellList [tr] [tc]);
			// The cell's current colour is saved before tinting, so moveUnit can restore it when
			// the next move starts.
			buttonManager.SetPrevColor(cellList [tr] [tc].GetComponent<Image> ().color);
			cellList [tr] [tc].GetComponent<Image> ().color = lastMovedColor;
			
		}
		// Reached even when toObj was not a cell, so no selection survives a finished glide.
		buttonManager.setReadyToGo (false);
		// remove target
		for (int i = 0; i < targetList.Length; i++) {
			targetList[i].GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
		}
	}

	/// <summary>
	/// When MODE is not MULTI, clicks are ignored on the opponent's turn. When MODE is MULTI, both
	/// sides act on this device.
	/// </summary>
	public void OnPointerClick(PointerEventData data) {
		print("Application mode  : "+ApplicationModel.MODE);
		if (ApplicationModel.MODE != ApplicationModel.MULTI) {
			if (!buttonManager.GetIsMyTurn ())
				return;
		}

		// No input is taken after game over, in any mode.
		if (buttonManager.GetGameOverBool ()) {
			return;
		}
		buttonManager.PlayUnit ();
		// Units and cells both carry this handler; the object's own tag decides the role of the
		// click. For a RED_UNIT on its own turn, the first click selects it and shows its moves,
		// and a click while ready treats its cell as the destination.
		if (transform.tag == "RED_UNIT") {
			Transform[] list = transform.parent.transform.gameObject.GetComponentsInChildren<Transform> ();

			if (buttonManager.GetIsMyTurn()) {
				
				if (!buttonManager.getReadyTogo ()) {
					print ("set");
					buttonManager.setCurItem (transform.gameObject);
					buttonManager.setCurPos (transform.parent.name);

					if (buttonManager.getCurItem () == null) {
						print ("null");
					} else {
						print ("not null");
					}
					checkTogo (transform.parent.name, transform.name);

				} else if (buttonManager.getReadyTogo ()) {
					moveUnit (transform.parent.name, transform.parent, transform);
				}
				return;
			}

			// On the other side's turn, a red unit can only be the destination of a capture.
			if (buttonManager.getReadyTogo ()) {
				moveUnit (transform.parent.name, transform.parent, transform);
			}
		} else if (transform.tag == "GREEN_UNIT") {
			// Mirror logic for green units; selecting one on its turn happens only in MULTI mode.
			if (buttonManager.GetIsMyTurn ()) {
				if (buttonManager.getReadyTogo ()) {
					moveUnit (transform.parent.name, transform.parent, transform);
				}
			} else {
				if (!buttonManager.getReadyTogo ()) {
					if (ApplicationModel.MODE != ApplicationModel.MULTI)
						return;
					buttonManager.setCurItem (transform.gameObject);
					buttonManager.setCurPos (transform.parent.name);
					checkTogo (transform.parent.name, transform.name);
				} else if (buttonManager.getReadyTogo ()) {
					moveUnit (transform.parent.name, transform.parent, transform);
				}
			}
		}

		// A bare cell only counts as a destination, so it does nothing until a unit is selected.
		if (transform.tag == "CELL") {
			if (buttonManager.getReadyTogo ()) {
				moveUnit (transform.name, transform, null);
			}
		}

	}

	/// <summary>
	/// Highlights a cell for a unit placed from a panel. A cell holding a unit of the placing side
	/// (red when isTargetRed) keeps its cleared overlay, and a cell holding the other side's unit
	/// gets alpha 0. Only an empty cell gets the visible white tint, and since moveUnit accepts
	/// only overlays with alpha above 0.1, panel units can land only on empty cells.
	/// </summary>
	private void updatePrisionalTargetColor(Transform[] list,bool isTargetRed){
		for (int i = 0; i < list.Length; i++) {
			if (isTargetRed) {
				if (list [i].tag == "RED_UNIT") {
					return;
				}
			} else {
				if (list [i].tag == "GREEN_UNIT") {
					return;
				}
			}
		}
		Color32 c = new Color32 (255, 255, 255, 165);
		
		for (int i = 0; i < list.Length; i++) {
			if(list [i].tag == "GREEN_UNIT" || list [i].tag == "RED_UNIT"){
				c = new Color32 (255, 0, 0, 0);
				break;
			}
		}

		for (int i = 0; i < list.Length; i++) {
			if (list [i].tag == "TARGET") {
				list [i].GetComponent<Image> ().color = c;
			}
		}
	}
	/// <summary>
	/// Highlights one neighbour cell for a board move. If an own unit is present, it returns and
	/// leaves the cleared overlay; an enemy unit gives a red tint at alpha 165, and an empty cell
	/// gets white at alpha 165. Both tints pass moveUnit's alpha test of 0.1, so either kind of
	/// cell can be chosen.
	/// </summary>
	private void updateTargetColor(Transform[] list,bool isTargetRed){
		for (int i = 0; i < list.Length; i++) {
			if (isTargetRed) {
				if (list [i].tag == "RED_UNIT") {
					return;
				}
			} else {
				if (list [i].tag == "GREEN_UNIT") {
					return;
				}
			}
		}
		Color32 c = new Color32 (255, 255, 255, 165);
		for (int i = 0; i < list.Length; i++) {
			if (isTargetRed) {
				if (list [i].tag == "GREEN_UNIT") {
					c = new Color32 (255, 0, 0, 165);
					break;
				}
			} else {
				if (list [i].tag == "RED_UNIT") {
					c = new Color32 (255, 0, 0, 165);
					break;
				}
			}
		}

		for (int i = 0; i < list.Length; i++) {
			if (list [i].tag == "TARGET") {
				list [i].GetComponent<Image> ().color = c;
			}
		}
	}



	/// <summary>
	/// Clears all highlights, then, when item_name is not null, sets ready-to-go and tints each
	/// cell the selected unit may reach. col is the name of the unit's parent, either a panel or a
	/// "colRC" cell. A null item_name only clears the highlights and leaves ready-to-go as it was.
	/// </summary>
	private void checkTogo(string col,string item_name){
		// remove target
		for (int i = 0; i < targetList.Length; i++) {
			targetList[i].GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
		}
		if (item_name == null)
			return;
		// Set before the piece type is checked, so a name matching no case below leaves
		// ready-to-go on with nothing tinted.
		buttonManager.setReadyToGo (true);
		// From rightPanel on red's turn, cells in rows 1–3 can be offered; row 0 is left out.
		if (col.Contains ("rightPanel")) {
			if (buttonManager.GetIsMyTurn ()) {
				for (int i = 1; i <= 3; i++) {
					for (int j = 0; j < 3; j++) {
						Transform[] list = cellList [i] [j].transform.GetComponentsInChildren<Transform> ();
						updatePrisionalTargetColor (list, true);

					}
				}
			}
		} else if (col.Contains ("leftPanel")) {
			// From leftPanel on green's turn, rows 0–2 are offered; row 3 is left out.
			if (!buttonManager.GetIsMyTurn ()) {
				for (int i = 0; i < 3; i++) {
					for (int j = 0; j < 3; j++) {
						Transform[] list = cellList [i] [j].transform.GetComponentsInChildren<Transform> ();
						updatePrisionalTargetColor (list, false);
					}
				}
			}
		}else {
			// For example, "col23" gives r 1 and c 2; each neighbour test below keeps r within 0–3
			// and c within 0–2 before indexing.
			int r = int.Parse(col.ToCharArray()[3]+"")-1;
			int c = int.Parse(col.ToCharArray()[4]+"")-1;


			// Red moves toward row 0, so its forward direction is r-1.
			if (buttonManager.GetIsMyTurn ()) {
				// With jaImage at child 1, YouJa1 steps one cell forward; with huImage it gets the
				// four orthogonal cells plus the two forward diagonals, the same set YouHu uses.
				if (item_name == "YouJa1") {
					if (buttonManager.getCurItem ().transform.GetChild (1).name == "jaImage") {
						if (r - 1 >= 0) {
							Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, true);
						}
					} else if (buttonManager.getCurItem ().transform.GetChild (1).name == "huImage") {
						if (r - 1 >= 0) {
							Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, true);	
						}
						if (r + 1 <= 3) {
							Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, true);	
						}
						if (c - 1 >= 0) {
							Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, true);	
						}
						if (c + 1 <= 2) {
							Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, true);	
						}
						if (r - 1 >= 0 && c - 1 >= 0) {
							Transform[] list = cellList [r - 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, true);
						}
						if (r - 1 >= 0 && c + 1 <= 2) {
							Transform[] list = cellList [r - 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, true);
						}

					}
				} else if (item_name == "YouJang") {
					// YouJang reaches the four orthogonal neighbours.
					if (r - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r + 1 <= 3) {
						Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (c - 1 >= 0) {
						Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (c + 1 <= 2) {
						Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
				} else if (item_name == "YouSang") {
					// YouSang reaches the four diagonal neighbours; for example, from r 1, c 1 it
					// offers (0,0), (0,2), (2,0) and (2,2).
					if (r - 1 >= 0 && c - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r - 1 >= 0 && c + 1 <= 2) {
						Transform[] list = cellList [r - 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r + 1 <= 3 && c - 1 >= 0) {
						Transform[] list = cellList [r + 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r + 1 <= 3 && c + 1 <= 2) {
						Transform[] list = cellList [r + 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
				} else if (item_name == "YouKing") {
					// YouKing reaches all eight neighbours, subject to the board edges.
					if (r - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r + 1 <= 3) {
						Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (c - 1 >= 0) {
						Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (c + 1 <= 2) {
						Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r - 1 >= 0 && c - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);
					}
					if (r - 1 >= 0 && c + 1 <= 2) {
						Transform[] list = cellList [r - 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);
					}
					if (r + 1 <= 3 && c - 1 >= 0) {
						Transform[] list = cellList [r + 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r + 1 <= 3 && c + 1 <= 2) {
						Transform[] list = cellList [r + 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
				} else if (item_name == "YouHu") {
					// YouHu gets the orthogonal neighbours plus the two forward diagonals toward
					// row 0.
					if (r - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r + 1 <= 3) {
						Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (c - 1 >= 0) {
						Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (c + 1 <= 2) {
						Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);	
					}
					if (r - 1 >= 0 && c - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);
					}
					if (r - 1 >= 0 && c + 1 <= 2) {
						Transform[] list = cellList [r - 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, true);
					}
				}
			} else {

				// Green's branch mirrors red's with forward flipped to r+1, so OtherJa1 with
				// jaImage steps toward row 3, and the forward diagonals of OtherHu lie at r+1.
				if (item_name == "OtherJa1") {
					if (buttonManager.getCurItem ().transform.GetChild (1).name == "jaImage") {
						if (r + 1 <= 3) {
							Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, false);	
						}
					} else if (buttonManager.getCurItem ().transform.GetChild (1).name == "huImage") {
						if (r - 1 >= 0) {
							Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, false);	
						}
						if (r + 1 <= 3) {
							Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, false);	
						}
						if (c - 1 >= 0) {
							Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, false);	
						}
						if (c + 1 <= 2) {
							Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, false);	
						}
						if (r + 1 <= 3 && c - 1 >= 0) {
							Transform[] list = cellList [r + 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, false);	
						}
						if (r + 1 <= 3 && c + 1 <= 2) {
							Transform[] list = cellList [r + 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
							updateTargetColor (list, false);	
						}

					}
				} else if (item_name == "OtherJang") {
					if (r - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r + 1 <= 3) {
						Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (c - 1 >= 0) {
						Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (c + 1 <= 2) {
						Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
				} else if (item_name == "OtherSang") {
					if (r - 1 >= 0 && c - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r - 1 >= 0 && c + 1 <= 2) {
						Transform[] list = cellList [r - 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r + 1 <= 3 && c - 1 >= 0) {
						Transform[] list = cellList [r + 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r + 1 <= 3 && c + 1 <= 2) {
						Transform[] list = cellList [r + 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
				} else if (item_name == "OtherKing") {
					if (r - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r + 1 <= 3) {
						Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (c - 1 >= 0) {
						Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (c + 1 <= 2) {
						Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r - 1 >= 0 && c - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);
					}
					if (r - 1 >= 0 && c + 1 <= 2) {
						Transform[] list = cellList [r - 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);
					}
					if (r + 1 <= 3 && c - 1 >= 0) {
						Transform[] list = cellList [r + 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r + 1 <= 3 && c + 1 <= 2) {
						Transform[] list = cellList [r + 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
				} else if (item_name == "OtherHu") {
					if (r - 1 >= 0) {
						Transform[] list = cellList [r - 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r + 1 <= 3) {
						Transform[] list = cellList [r + 1] [c].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (c - 1 >= 0) {
						Transform[] list = cellList [r] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (c + 1 <= 2) {
						Transform[] list = cellList [r] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);	
					}
					if (r + 1 <= 3 && c - 1 >= 0) {
						Transform[] list = cellList [r + 1] [c - 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);
					}
					if (r + 1 <= 3 && c + 1 <= 2) {
						Transform[] list = cellList [r + 1] [c + 1].transform.GetComponentsInChildren<Transform> ();
						updateTargetColor (list, false);
					}
				}
			}

		}
	}


	/// <summary>
	/// Handles a click made while a unit is selected. col is the clicked cell's name or a clicked
	/// unit's parent name, parentTargetT is that cell or panel, and targetT is the clicked unit, or
	/// null for a bare cell.
	/// </summary>
	private void moveUnit(string col,Transform parentTargetT,Transform targetT){

		// A click inside a panel never moves anything; it reselects the clicked unit, or clears
		// the selection when no unit was clicked.
		if (col.Contains ("Panel")) {
			if (targetT != null)  {
				buttonManager.setCurItem (targetT.gameObject);
				buttonManager.setCurPos (parentTargetT.transform.name);
				checkTogo (parentTargetT.transform.name, targetT.name);

			} else {
				buttonManager.setCurItem (null);
				buttonManager.setCurPos (parentTargetT.transform.name);
				checkTogo (parentTargetT.transform.name, null);
			}
			return;
		}
		int r = int.Parse(col.ToCharArray()[3]+"")-1;
		int c = int.Parse(col.ToCharArray()[4]+"")-1;

		// Only a TARGET overlay with alpha above 0.1, meaning one tinted by checkTogo, accepts the
		// move.
		Transform[] list = cellList [r] [c].transform.GetComponentsInChildren<Transform> ();
		bool isSuccessMovedFromPrsion = false;

		for (int i = 0; i < list.Length; i++) {
			if (list [i].tag != "TARGET") {
				continue;
			}
			if (list [i].GetComponent<Image> ().color.a > 0.1) {
				list [i].GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
				// Records the selected unit's origin and parents it to the temporary object for
				// the glide. toObj becomes the overlay's cell; FixedUpdate then animates the move
				// and updateUnitInfo settles it. For example, a unit from "col31" gets fromR 2 and
				// fromC 0.
				fromObj = buttonManager.getCurItem ();
				if (fromObj.transform.parent.name.Contains ("Panel")) {
					buttonManager.GetOriginSize ();
					buttonManager.SetIsFromPrsion (true);
				} else {
					buttonManager.SetIsFromPrsion (false);
				}
				if(fromObj.transform.parent.name.Contains("col")){
					
					fromR = int.Parse(fromObj.transform.parent.name.ToCharArray()[3]+"")-1;
					fromC = int.Parse(fromObj.transform.parent.name.ToCharArray()[4]+"")-1;
				}else{
					fromR = -1;
					fromC = -1;
				}
				fromObj.transform.parent = buttonManager.GetTempParent ().transform;
				toObj = list [i].parent.gameObject;

				// The previous landing cell gets its saved colour back before the new move.
				if (buttonManager.GetLastMovedCell () != null) {
					buttonManager.GetLastMovedCell ().GetComponent<Image> ().color = buttonManager.GetPrevColor ();
				}
				isAnimation = true;


				isSuccessMovedFromPrsion = true;

			} else {
				// An overlay that was not tinted drops ready-to-go, so the click is handled below
				// as a new selection.
				buttonManager.setReadyToGo (false);
			}

		}

		// When no move started, the click becomes a new selection: a clicked unit is selected and
		// its moves shown, while a bare cell clears the selection and the highlights.
		if (isSuccessMovedFromPrsion) {
			
		} else {
			if (targetT != null) {
				buttonManager.setCurItem (targetT.gameObject);
				buttonManager.setCurPos (parentTargetT.transform.name);
				checkTogo (parentTargetT.transform.name, targetT.name);

			} else {
				buttonManager.setCurItem (null);
				buttonManager.setCurPos (parentTargetT.transform.name);
				checkTogo (parentTargetT.transform.name, null);
			}
		}
	}
}
