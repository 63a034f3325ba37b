using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AIStriker : MonoBehaviour {

	//Starting Position 
	private Vector3 startPosition;

	private Vector3 startPosition2;

	//THree Accessory sliders to take power,position,rotation input from AI gameplay panel
	public Slider power, position, rotation;

	public GameObject rails;
	public GameObject knob;

	private Vector3 outposition;

	//Thrust of the Striker
	public float thrust;

	private bool reset = false;

	public GameObject aimAssist;
	public GameObject positionAssist;

	void Start () {
		//Added 0.02 to the position.y for aiStriker otherwise it flies around due to frictional forces
		startPosition = new Vector3 (transform.position.x, 0.02f, transform.position.z);
		outposition = rails.transform.position;

	}

	void OnTriggerExit(Collider other){
	
		//Collision Detection of the striker with the pockets
		if (other.tag == "Pocket") {
			//Foul
			SoundManager.Instance.Play_OneShot(SoundManager.Instance.foul);

			//Turn reset
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			// Pocketing the striker is a foul: it stops, returns to start and the turn passes. The
			// null check lets this run without an AIGameplay instance.
			transform.position = startPosition;

			StopCoroutine ("CheckTurn");
			if(AIGameplay.Instance != null)
				AIGameplay.Instance.SwitchTurn();

		}

		//Striker left the board boundaries
		if (other.tag == "Bound") {
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
			transform.position = startPosition;
		}
	}

	//PlayerController will call this function on an input on strike
	public void Strike(){
		//Deactivate Aiassist 
		aimAssist.SetActive (false);

		// reset blocks a second strike until the Reset coroutine clears it once the striker is
		// back at start.
		if (!reset) {
			reset = true;
			GetComponent<Rigidbody> ().useGravity = true;
			transform.position = new Vector3 (transform.position.x, -0.04f, transform.position.z);
			// Acceleration ignores mass. Thrust is 500 × power, so a power of 0.5 gives 250.
			gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward.normalized * thrust, ForceMode.Acceleration);

			SoundManager.Instance.Play_OneShot (SoundManager.Instance.strike);


			//if it is ai then only run this code
			if (GameManager.Instance.ai) {
				StartCoroutine ("CheckTurn");
			}

		}
	}

	public IEnumerator CheckTurn(){

		yield return new WaitForSeconds (3f);

		// After 3 seconds, missed is still true only if no piece was pocketed, so the turn passes.
		// Otherwise missed is set again and the striker resets for another shot.
		if (AIGameplay.Instance.missed) {
			AIGameplay.Instance.SwitchTurn ();
		} else {
			AIGameplay.Instance.missed = true;
			ResetPosition ();
		}
		StopCoroutine ("CheckTurn");
	}

	//Rotation is Called from PlayerController On Slider Value Change
	public void SetRotation(){
		aimAssist.SetActive (true);
		// A slider value of 180 gives rotation 0, which is the value ResetPosition restores.
		transform.rotation = Quaternion.Euler (new Vector3 (0, rotation.value-180, 0));
	}

	//Thrust is Called from PlayerController On Slider Value Change
	public void SetThrustValue(){
		thrust = 500* power.value;
	}

	//Position is Called from PlayerController On Slider Value Change
	public void SetPositionValue(){
		aimAssist.SetActive (true);
		//keep position.z fix and update position along striker's x-axis
		Vector3 currentAngle = transform.rotation.eulerAngles;

		// The slider value is negated into x, and y is pinned to 0.02 to match startPosition.
		transform.position = new Vector3 (position.value * -1, 0.02f, transform.position.z);
		transform.rotation = Quaternion.Euler(currentAngle);

	}

	//Reset Striker Position On Changing the Turn
	public void ResetPosition(){
		
		aimAssist.SetActive (false);

		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		// Gravity and the collider are off while the striker slides back. The collider returns in
		// Reset, but gravity stays off until Strike.
		GetComponent<Rigidbody> ().useGravity = false;
		GetComponent<MeshCollider> ().enabled = false;

		//Resetting y pos so that when aiStriker is idle the physics doesn't put some force
		transform.position = new Vector3 (transform.position.x, 0.02f, transform.position.z);

		//Move the striker back to its start position
		StartCoroutine ("Reset");

		//Reset Thrust and Sliders
		thrust = 0;
		power.value = 0;
		position.value = 0;
		rotation.value = 180;

	}

	IEnumerator Reset(){

		reset = true;

		while (true) {
			yield return new WaitForSeconds (Time.fixedDeltaTime);
			transform.position = Vector3.MoveTowards (transform.position, startPosition, 0.05f);

			if (transform.position == startPosition) {
				GetComponent<MeshCollider> ().enabled = true;	
				//Reseting rotation to 0 0 0 for natural Position of the striker
				transform.rotation = Quaternion.Euler (Vector3.zero);
				reset = false;
				// The turn box is hidden only once the striker has fully returned.
				AIGameplay.Instance.turnBox.SetActive (false);

				StopCoroutine ("Reset");
			}
		}
	}
}
