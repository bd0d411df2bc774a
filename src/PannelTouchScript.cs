/*
 * Flips one UI card panel when it is clicked, checks its picture against the current player's
 * target, and turns it back before choosing the next turn. OnPointerClick locks the shared game
 * manager, finds the child tagged ITEM_BG, records whether its name contains the target name, and
 * stores that child in target. FixedUpdate then spins the child to 180 degrees, plays the correct
 * or incorrect sound, waits one second through Wait, spins it back to 0, and either ends the game
 * through Wait2 or sets the next turn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class PannelTouchScript : MonoBehaviour, IPointerClickHandler {
	/// <summary>
	/// Child being animated; null means the panel is idle and FixedUpdate does nothing.
	/// </summary>
	GameObject target;

	bool isFliped 			= false;
	bool isFlipedComplte	= false;
	bool isReadyToOrigin	= false;

	bool isCorrect;
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 30;
	}

	void FixedUpdate () {
		if(target != null){
			if (!isFlipedComplte) {
				// At 300 degrees per second the card passes 90 degrees after about 0.3 s and 180
				// after about 0.6 s.
				target.transform.Rotate (new Vector3 (0, 300 * Time.deltaTime, 0));

				if (target.transform.eulerAngles.y > 90 && !(isFliped)) {
					// Moving the first child behind the second at the edge-on point swaps which
					// face is drawn on top.
					target.transform.GetChild (0).SetSiblingIndex (1);
					isFliped = true;
				}

				// Snapping to exactly 180 removes the overshoot of the last step, and
				// isFlipedComplte stops forward rotation so the sound and Wait start only once.
				if (target.transform.eulerAngles.y > 180) {
					isFlipedComplte = true;
					target.transform.eulerAngles = new Vector3 (0, 180, 0);

					if(isCorrect){
						SamePictureGameManager.getInstance ().PlayCorrect ();
					}else{
						SamePictureGameManager.getInstance ().PlayIncorrect ();
					}

					StartCoroutine (Wait (1));	
				}
			}

			if(isReadyToOrigin){
				target.transform.Rotate (new Vector3 (0, -300 * Time.deltaTime, 0));

				if (target.transform.eulerAngles.y < 90 && isFliped) {
					target.transform.GetChild (0).SetSiblingIndex (1);
					isFliped = false;
				}

				// With Unity's default 0.02 s fixed step each step turns 6 degrees, so the
				// 10-degree margin catches the card before it passes 0 and wraps to near 360.
				if (target.transform.eulerAngles.y <= 10) {
					isReadyToOrigin = false;
					target.transform.eulerAngles = new Vector3 (0, 0, 0);
					target = null;

					isFlipedComplte = false;

					// Game over waits one more second in Wait2; otherwise a correct pick keeps the
					// turn with whoever made it and a wrong one passes it on.
					if(SamePictureGameManager.getInstance().GetIsGameover()){
						StartCoroutine (Wait2 (1));	
					}else if (SamePictureGameManager.getInstance ().GetIsMyTurn ()) {
						if (isCorrect)
							SamePictureGameManager.getInstance ().SetMyTurn ();
						else
							SamePictureGameManager.getInstance ().SetOtherTurn ();
					}  else {
						if (isCorrect)
							SamePictureGameManager.getInstance ().SetOtherTurn ();
						else
							SamePictureGameManager.getInstance ().SetMyTurn ();
					}
				}
			}
		}
	}

	IEnumerator Wait2(int sec){
		yield return new WaitForSeconds( sec );
		SamePictureGameManager.getInstance().SetGameOver();
	}

	IEnumerator Wait(int sec){
		yield return new WaitForSeconds( sec );
		isReadyToOrigin = true;
	}

	public void OnPointerClick(PointerEventData data){
		if (SamePictureGameManager.getInstance ().GetIsLock ()) {
			return;
		} 

		if (transform.name.Contains ("col")) {
			// Characters 3 and 4 of a name such as col23 are read as digits and made zero-based,
			// giving column 1 and row 2 for the particle.
			int colCount = int.Parse (transform.name.ToCharArray () [3] + "") - 1;
			int rowCount = int.Parse (transform.name.ToCharArray () [4] + "") - 1;
			SamePictureGameManager.getInstance ().PlayUnit ();
			SamePictureGameManager.getInstance ().playParticle (colCount, rowCount);
		}

		// Setting the lock before the flip makes later clicks on any panel return at the top of
		// this method while it holds.
		SamePictureGameManager.getInstance().SetLock ();

		if (SamePictureGameManager.getInstance ().GetIsMyTurn ()) {
			string tName = SamePictureGameManager.getInstance ().getMyTarget ();

			Transform[] tra = transform.GetComponentsInChildren<Transform> ();

			for (int j = 0; j < tra.Length; ++j) {  
				// Only the first ITEM_BG child found is judged and animated.
				if (tra [j].tag == "ITEM_BG") 
				{
					print ("tName " + tName + " t.name " + tra [j].name);
					if (tra [j].name.Contains (tName)) {
						print ("correct");
						isCorrect = true;
						SamePictureGameManager.getInstance ().UpdateMyTargetList (true);
					} else {
						isCorrect = false;
						print ("not correct");
						SamePictureGameManager.getInstance ().UpdateMyTargetList (false);
					}

					target = tra [j].gameObject;
					break;
				}
			}
		} else {
			string tName = SamePictureGameManager.getInstance ().getOtersTarget ();

			Transform[] tra = transform.GetComponentsInChildren<Transform> ();

			for (int j = 0; j < tra.Length; ++j) {  
				if (tra [j].tag == "ITEM_BG") 
				{
					print ("tName " + tName+" t.name " + tra [j].name);
					if (tra [j].name.Contains (tName)) {
						isCorrect = true;
						print ("correct");
						SamePictureGameManager.getInstance ().UpdateOtersTargetList (true);
					} else {
						isCorrect = false;
						print ("not correct");
						SamePictureGameManager.getInstance ().UpdateOtersTargetList (false);
					}

					target = tra [j].gameObject;
					break;
				}
			}
		}
	}
}
