using UnityEngine;
using System.Collections;

public class AIPiece : MonoBehaviour {

	private Vector3 startPosition;

	public GameObject rails;

	private Vector3 outposition;

	//Weight/Attack Point variable for gameplay logic
	public int points;

	private bool active;

	void Start () {
		// The position captured here is where the Reset coroutine slides the piece back to.
		startPosition = transform.position;
		//Setting the position of the discs of opponent to the top black mark
		outposition = rails.transform.position;
		active = true;

	}



	//Function to reset the position of the player to the center of his area with default attributes
	public void ResetPosition(){
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<MeshCollider> ().enabled = false;
		active = true;
		StartCoroutine ("Reset");

	}

	//Default Reset function without reseting attributes
	public void ResetPositionToCenter(){
	
		transform.position = new Vector3 (0.0048f,-0.03f,-0.0035f);
		// Back on the board, so the CPU can aim at it again.
		transform.tag = "ActivePiece";
		active = true;

	
	}


	void OnTriggerExit(Collider other){
	
		if(other.tag == "Pocket") {
			SoundManager.Instance.Play_OneShot(SoundManager.Instance.pocket);

			//All physics of the pieces in the AIPiece is dealed in its script itself. Conditions for ai piece is checkd in script itself
			active = false;
			// A pocketed piece is parked at the rails and retagged InactivePiece, and its velocity
			// is cleared so it stays there.
			transform.position = outposition;

			transform.tag = "InactivePiece";
			GetComponent<Rigidbody> ().velocity = Vector3.zero;

			if (GameManager.Instance.ai) {

				// With red set, a pieceCount of 18 still scores and clears redattempt. Without
				// red, only counts below 18 score, or red itself when it is the last piece left.
				// Clearing missed keeps the turn with the AI in AIStriker.CheckTurn.
				if (AIGameplay.Instance.pieceCount <= 18 && AIGameplay.Instance.red == true) {
					AIGameplay.Instance.missed = false;
					AIGameplay.Instance.AddPoints (points);
					AIGameplay.Instance.redattempt = false;
				} else if ((AIGameplay.Instance.pieceCount < 18 || points == 50) && AIGameplay.Instance.red == false) {
					AIGameplay.Instance.missed = false;
					AIGameplay.Instance.AddPoints (points);

				}

			}

		}

		if(other.tag == "Bound"){
			transform.position = startPosition;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			// The piece is already at its start here, so Reset restores gravity and the collider
			// on its first step.
			ResetPosition();
		}
	}


	//Coroutine for reseting position of the pieces smoothly
	IEnumerator Reset(){
		while (true) {
			yield return new WaitForSeconds (Time.fixedDeltaTime);
			// The piece moves 0.05 per step, so a distance of 0.2 takes four steps. MoveTowards
			// returns the target exactly once it is within reach, so the equality check below is
			// met.
			transform.position = Vector3.MoveTowards (transform.position,startPosition,0.05f);
			if (transform.position == startPosition) {
				transform.tag = "ActivePiece";
				GetComponent<Rigidbody> ().useGravity = true;
				GetComponent<MeshCollider> ().enabled = true;
				StopCoroutine ("Reset");
			}
		}
	}
}
