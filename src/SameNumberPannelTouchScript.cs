/*
 * Drives one numbered card panel through two modes held by the shared number game manager. In mode
 * 0 a click spins the card face up, holds it about five seconds, and spins it back; after sixteen
 * returns the manager switches to mode 1 with a fresh target. In mode 1 the player whose turn it
 * is picks three panels: each click adds the text of the card's sub children to the manager's
 * selection, and the third pick locks input and stores whether the selection is correct. Cards
 * stay face up until three are shown, then return together, and the third return scores the pick
 * or passes the turn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SameNumberPannelTouchScript : MonoBehaviour, IPointerClickHandler {
	GameObject target;

	bool isFliped 			= false;
	bool isFlipedComplte	= false;
	/// <summary>
	/// Per-panel guard in mode 1 so this card cannot be picked again while it is out; cleared only
	/// when it is back at 0 degrees.
	/// </summary>
	bool isLock				= false;
	bool isReadyToOrigin	= false;

	bool isCorrect          = false;


	void Start(){
		print ("start");
	}




	void FixedUpdate () {
		
		if(target != null){

			// Mode 0 is the preview pass; any other mode is the turn-based pick game.
			if (SameNumberGameManager.getInstance ().getMode () == 0) {
				if (!isFlipedComplte) {
					target.transform.Rotate (new Vector3 (0, 300 * Time.deltaTime, 0));

					if (target.transform.eulerAngles.y > 90 && !(isFliped)) {
						target.transform.GetChild (0).SetSiblingIndex (1);
						isFliped = true;
					}

					if (target.transform.eulerAngles.y > 180) {
						isFlipedComplte = true;
						target.transform.eulerAngles = new Vector3 (0, 180, 0);
					}
				} else {
					// While the card waits face up, each fixed step starts another five-second
					// WaitModeFirst until one of them sets isReadyToOrigin.
					if (!isReadyToOrigin) {
						StartCoroutine (WaitModeFirst (5));   
					}
				}

				if (isReadyToOrigin) {
					target.transform.Rotate (new Vector3 (0, -300 * Time.deltaTime, 0));

					if (target.transform.eulerAngles.y < 90 && isFliped) {
						target.transform.GetChild (0).SetSiblingIndex (1);
						isFliped = false;
					}

					if (target.transform.eulerAngles.y <= 10) {
						isLock = false;
						isReadyToOrigin = false;
						target.transform.eulerAngles = new Vector3 (0, 0, 0);
						target = null;

						isFlipedComplte = false;

						// Each card returning from preview adds one; the sixteenth return resets
						// the selection, switches to mode 1 and asks for the first target.
						SameNumberGameManager.getInstance ().SetOriginCount (SameNumberGameManager.getInstance ().GetOriginCount () + 1);

						if (SameNumberGameManager.getInstance ().GetOriginCount () == 16) {
							SameNumberGameManager.getInstance ().SetSelectedCountReset ();
							SameNumberGameManager.getInstance ().setMode (1);
							SameNumberGameManager.getInstance ().GetNextTargetString ();
						}
					}
				}
			} else {
			
				// Turn value 0 freezes the card at its current angle until turn 1 or 2 is set.
				if (SameNumberGameManager.getInstance ().GetIsMyTurn () == 0) {
					return;
				}

				if (!isFlipedComplte) {
					target.transform.Rotate (new Vector3 (0, 300 * Time.deltaTime, 0));

					if (target.transform.eulerAngles.y > 90 && !(isFliped)) {
						target.transform.GetChild (0).SetSiblingIndex (1);
						isFliped = true;
					}

					if (target.transform.eulerAngles.y > 180) {
						isFlipedComplte = true;
						target.transform.eulerAngles = new Vector3 (0, 180, 0);

						// The flipped count rises only when a card finishes its turn face up. The
						// branch below waits until all three picks are fully shown.
						SameNumberGameManager.getInstance ().setFlipedCount (SameNumberGameManager.getInstance ().getFlipedCount () + 1);

						print ("[" + SameNumberGameManager.getInstance ().GetSelectedCount () + "][" +
							SameNumberGameManager.getInstance ().GetOriginCount () + "][" +
							SameNumberGameManager.getInstance ().getFlipedCount () + "]");
					}
				} else {
					// Each face-up card starts its own one-second Wait once the third card lands,
					// and only while the manager's shared release flag is still clear.
					if (SameNumberGameManager.getInstance ().GetIsReadyToOrigin () == false) {
						if (SameNumberGameManager.getInstance ().getFlipedCount () == 3) {
							StartCoroutine (Wait (1));   
						}
					}
				}

				// Both flags are needed: the manager's releases the trio, and this panel's marks
				// this card as one of them.
				if (SameNumberGameManager.getInstance ().GetIsReadyToOrigin () && isReadyToOrigin) {
					target.transform.Rotate (new Vector3 (0, -300 * Time.deltaTime, 0));

					if (target.transform.eulerAngles.y < 90 && isFliped) {
						target.transform.GetChild (0).SetSiblingIndex (1);
						isFliped = false;
					}

					if (target.transform.eulerAngles.y <= 10) {
						isLock = false;
						isReadyToOrigin = false;
						target.transform.eulerAngles = new Vector3 (0, 0, 0);
						target = null;

						isFlipedComplte = false;

						if (SameNumberGameManager.getInstance ().GetIsGameover ()) {
							StartCoroutine (Wait2 (1)); 
						}

						SameNumberGameManager.getInstance ().SetOriginCount (SameNumberGameManager.getInstance ().GetOriginCount () + 1);



						print ("[" + SameNumberGameManager.getInstance ().GetSelectedCount () + "][" +
							SameNumberGameManager.getInstance ().GetOriginCount () + "][" +
							SameNumberGameManager.getInstance ().getFlipedCount () + "]");
						
						// The third return closes the round. Example: on turn 1 a correct pick
						// with the operator string √x+√y adds 2 to MyPoint and other operators add
						// 1; reaching 10 ends the game with RED.
						if (SameNumberGameManager.getInstance ().GetOriginCount () >= 3) {

							SameNumberGameManager.getInstance ().SetSelectedCountReset ();


							// Clearing the shared flag lets the next trio's Wait calls start and
							// set it again.
							SameNumberGameManager.getInstance ().SetIsReadyToOrigin (false);

							if (SameNumberGameManager.getInstance ().GetIsMyTurn () == 1) {
								if (SameNumberGameManager.getInstance ().GetIsCorrect ()) {
									SameNumberGameManager.getInstance ().PlayCorrect ();
									if (SameNumberGameManager.getInstance ().getOperator () == "√x+√y") {
										SameNumberGameManager.getInstance ().SetMyPoint (SameNumberGameManager.getInstance ().GetMyPoint () + 2);
									} else {
										SameNumberGameManager.getInstance ().SetMyPoint (SameNumberGameManager.getInstance ().GetMyPoint () + 1);
									}
									SameNumberGameManager.getInstance ().GetNextTargetString ();

									if (SameNumberGameManager.getInstance ().GetMyPoint () >= 10) {
										SameNumberGameManager.getInstance ().SetGameOverBool (true, "RED");
										SameNumberGameManager.getInstance ().SetGameOver ();
									}

									SameNumberGameManager.getInstance ().SetBaseTurn ();
									SameNumberGameManager.getInstance ().SetIsCorrect(false);
								} else { 
									// A wrong pick by player 1 passes the turn to player 2; the
									// mirror branch below passes it back.
									SameNumberGameManager.getInstance ().PlayInCorrect ();
									SameNumberGameManager.getInstance ().SetOtherTurn ();
								}
							} else if (SameNumberGameManager.getInstance ().GetIsMyTurn () == 2) {
								if (SameNumberGameManager.getInstance ().GetIsCorrect ()) {
									SameNumberGameManager.getInstance ().PlayCorrect ();

									if (SameNumberGameManager.getInstance ().getOperator () == "√x+√y") {
										SameNumberGameManager.getInstance ().SetOtherPoint (SameNumberGameManager.getInstance ().GetOtherPoint () + 2);
									} else {
										SameNumberGameManager.getInstance ().SetOtherPoint (SameNumberGameManager.getInstance ().GetOtherPoint () + 1);
									}
									SameNumberGameManager.getInstance ().GetNextTargetString ();

									if (SameNumberGameManager.getInstance ().GetOtherPoint () >= 10) {
										SameNumberGameManager.getInstance ().SetGameOverBool (true, "GREEN");
										SameNumberGameManager.getInstance ().SetGameOver ();
									}

									SameNumberGameManager.getInstance ().SetBaseTurn ();
									SameNumberGameManager.getInstance ().SetIsCorrect(false);
								} else {
									SameNumberGameManager.getInstance ().PlayInCorrect ();
									SameNumberGameManager.getInstance ().SetMyTurn ();
								}
							}
						}
					}
				}
			}
		}
	}

	IEnumerator Wait2(int sec){
		yield return new WaitForSeconds( sec );
		SameNumberGameManager.getInstance().SetGameOver();
	}


	/// <summary>
	/// Only the first wait to finish while the manager's sound flag is clear plays the show-all
	/// sound, since the flag stays set afterwards.
	/// </summary>
	IEnumerator WaitModeFirst(int sec){
		yield return new WaitForSeconds( sec );

		if (SameNumberGameManager.getInstance ().getPlayShowAllSound () == false) {
			SameNumberGameManager.getInstance ().SetPlayShowAllSound (true);
			SameNumberGameManager.getInstance ().PlayShowAllNumber ();
		}

		isReadyToOrigin = true;
	}



	/// <summary>
	/// The count is rechecked after the delay, so release happens only if at least three cards are
	/// still counted face up.
	/// </summary>
	IEnumerator Wait(int sec){
		yield return new WaitForSeconds( sec );

		if (SameNumberGameManager.getInstance().getFlipedCount () >= 3) {
			isReadyToOrigin = true;
			SameNumberGameManager.getInstance().SetIsReadyToOrigin(true);
		}
	}





	public void OnPointerClick(PointerEventData data){
		// In mode 0 a click only chooses the ITEM_BG child to preview, with no lock or turn
		// checks.
		if (SameNumberGameManager.getInstance ().getMode () == 0) {
			Transform[] tr = transform.GetComponentsInChildren<Transform> ();

			for (int j = 0; j < tr.Length; ++j) {  
				if (tr [j].tag == "ITEM_BG") {
					target = tr [j].gameObject;
					break;
				}
			}
		} else {

			// In mode 1 a click is ignored when no turn is set, when this card is already out, or
			// when the manager has locked input.
			if (SameNumberGameManager.getInstance ().GetIsMyTurn () == 0) {
				return;
			}

			if (isLock) {
				print ("isLock true ");
				print ("[" + SameNumberGameManager.getInstance ().GetSelectedCount () + "][" +
					SameNumberGameManager.getInstance ().GetOriginCount () + "][" +
					SameNumberGameManager.getInstance ().getFlipedCount () + "]");
				return;
			}

			if (SameNumberGameManager.getInstance ().GetIsLock ()) {
				print ("instance isLock ");
				print ("[" + SameNumberGameManager.getInstance ().GetSelectedCount () + "][" +
					SameNumberGameManager.getInstance ().GetOriginCount () + "][" +
					SameNumberGameManager.getInstance ().getFlipedCount () + "]");
				return;
			}

			SameNumberGameManager.getInstance ().PlayUnit ();

			isLock = true;

			if (transform.name.Contains ("col")) {
				// Characters 3 and 4 of a name such as col23 are read as digits and made
				// zero-based, here column 1 and row 2, to place the particle.
				int colCount = int.Parse (transform.name.ToCharArray () [3] + "") - 1;
				int rowCount = int.Parse (transform.name.ToCharArray () [4] + "") - 1;
				SameNumberGameManager.getInstance ().playParticle (colCount, rowCount);
			}


			// Every descendant whose name contains sub adds the text of the first Text found on or
			// under it, so one card can add several strings.
			Transform[] gochild = gameObject.transform.GetComponentsInChildren<Transform> ();

			for (int i = 0; i < gochild.Length; ++i) {       
				if (gochild [i].name.Contains ("sub")) {
					SameNumberGameManager.getInstance ().AddSelectedString (gochild [i].gameObject.GetComponentInChildren<Text> ().text);
				}
			}

			SameNumberGameManager.getInstance ().AddSelectCountUp ();

			print ("[" + SameNumberGameManager.getInstance ().GetSelectedCount () + "][" +
				SameNumberGameManager.getInstance ().GetOriginCount () + "][" +
				SameNumberGameManager.getInstance ().getFlipedCount () + "]");

			// The third pick locks input at the manager and has it judge the collected strings;
			// the result waits in the manager until the cards return.
			if (SameNumberGameManager.getInstance ().GetSelectedCount () >= 3) {
				SameNumberGameManager.getInstance ().SetLock ();
				SameNumberGameManager.getInstance ().printSeletedString ();
				isCorrect = SameNumberGameManager.getInstance ().isCorrect();
				SameNumberGameManager.getInstance().SetIsCorrect(isCorrect);
			}

			if (SameNumberGameManager.getInstance ().GetIsMyTurn () == 1) {
				Transform[] tra = transform.GetComponentsInChildren<Transform> ();

				for (int j = 0; j < tra.Length; ++j) {  
					if (tra [j].tag == "ITEM_BG") {
						target = tra [j].gameObject;
						break;
					}
				}
			} else if (SameNumberGameManager.getInstance ().GetIsMyTurn () == 2) {
				Transform[] tra = transform.GetComponentsInChildren<Transform> ();

				for (int j = 0; j < tra.Length; ++j) {  
					if (tra [j].tag == "ITEM_BG") {
						target = tra [j].gameObject;
						break;
					}
				}
			}
		}
	}
}
