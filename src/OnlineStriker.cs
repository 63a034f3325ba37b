/*
 * Puts the online board's striker into play. The three slider handlers set its yaw, its x position
 * and its thrust, and Strike launches it with that thrust unless the reset flag is up. In
 * multiplayer, CheckTurn waits 3 seconds, then either switches turn through OnlineGameplay or
 * returns the striker for the same player. ResetPosition starts the Reset coroutine, which walks
 * the striker home and lowers the flag. Trigger exits from a pocket or the bound put the striker
 * straight back at its start; only a pocket also switches turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The striker of the online board, aimed and powered by three sliders. The reset flag blocks a
/// new strike until the return coroutine has finished.
/// </summary>
public class OnlineStriker : MonoBehaviour
{
    Vector3 startPosition, startPosition2;
    public Slider power, position, rotation;
    public GameObject rails, knob;
    private Vector3 outposition;
    public float thrust;
    bool reset;
    public GameObject aimAssist,positionAssist;

    // Use this for initialization
    void Start()
    {
        // The home point is taken once at Start, with y fixed at 0.02.
        startPosition = new Vector3(transform.position.x, 0.020f, transform.position.z);
        outposition = rails.transform.position;
    }
    void OnTriggerExit(Collider other)
    {
        // A pocketed striker is a foul. The pending CheckTurn is stopped, so the turn switches
        // only once.
        if (other.tag == "Pocket")
        {
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.foul);

            GetComponent<Rigidbody>().velocity = Vector3.zero;
            transform.position = startPosition;
            if (OnlineGameplay.Instance != null)
            {
                StopCoroutine("CheckTurn");
                OnlineGameplay.Instance.SwitchTurn();
            }
        }

        // Leaving the bound returns the striker without stopping CheckTurn, which still decides
        // the turn.
        if (other.tag == "Bound")
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            transform.position = startPosition;
        }
    }
    public void Strike()
    {
        aimAssist.SetActive(false);

        // The reset flag stays true from the strike until Reset gets home, so strikes in between
        // are ignored.
        if (!reset)
        {
            reset = true;
            GetComponent<Rigidbody>().useGravity = true;
            transform.position = new Vector3(transform.position.x, -0.040f, transform.position.z);
            // Acceleration mode ignores mass. With power 0.5, thrust is 250 along the striker's
            // forward.
            gameObject.GetComponent<Rigidbody>().AddForce(transform.forward.normalized * thrust, ForceMode.Acceleration);
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.strike);

            // CheckTurn runs only in multiplayer.
            if (GameManager.Instance.multiplayer == true)
            {
                StartCoroutine("CheckTurn");
            }
        }
    }

    public IEnumerator CheckTurn()
    {
        yield return new WaitForSeconds(3f);
        // If missed is still true after 3 seconds, the turn passes. Otherwise missed is set back
        // to true and the same player shoots again.
        if (OnlineGameplay.Instance.missed == true)
        {
            OnlineGameplay.Instance.SwitchTurn();
        }
        else
        {
            OnlineGameplay.Instance.missed = true;
            ResetPosition();
        }

        StopCoroutine("CheckTurn");
    }
    public void SetRotation()
    {
        aimAssist.SetActive(true);
        // The slider's 180 gives yaw 0; a slider value of 90 gives -90.
        transform.rotation = Quaternion.Euler(new Vector3(0.0f, rotation.value - 180, 0.0f));
    }
    public void SetThrustValue()
    {
        thrust = 500 * power.value;
    }
    public void SetPositionValue()
    {
        aimAssist.SetActive(true);
        Vector3 rotate = transform.rotation.eulerAngles;
        // x mirrors the slider, so 0.5 puts the striker at x = -0.5. z is kept, and the saved
        // rotation is put back.
        transform.position = new Vector3(position.value * -1, 0.020f, transform.position.z);
        transform.rotation = Quaternion.Euler(rotate);
    }
    public void ResetPosition()
    {
        aimAssist.SetActive(false);

        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().useGravity = false;
        // The collider stays off until Reset reaches the start point.
        GetComponent<MeshCollider>().enabled = false;
        transform.position = new Vector3(transform.position.x, 0.020f, transform.position.z);
        StartCoroutine("Reset");
        thrust = 0;
        power.value = 0;
        position.value = 0;
        // 180 matches yaw 0 under SetRotation.
        rotation.value = 180;
    }

    IEnumerator Reset()
    {
        // The flag is raised again here, so a reset started anywhere also blocks strikes.
        reset = true;
        while (true)
        {
            // Each wait moves the striker 0.05 units, so 1 unit from home takes 20 steps.
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            transform.position = Vector3.MoveTowards(transform.position, startPosition, 0.05f);

            // MoveTowards returns the target exactly once it is within a step, so this equality is
            // reached.
            if (transform.position == startPosition)
            {
                GetComponent<Rigidbody>().useGravity = false;
                GetComponent<MeshCollider>().enabled = true;
                transform.rotation = Quaternion.Euler(Vector3.zero);
                reset = false;
                StopCoroutine("Reset");
            }
        }
    }
}
