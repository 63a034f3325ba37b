/*
 * Keeps one piece's home position and brings it back. Leaving a Bound trigger snaps it home with
 * physics paused; leaving a Pocket trigger parks it at the rails object and, in multiplayer,
 * reports its points to OnlineGameplay.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlinePiece : MonoBehaviour
{

    private Vector3 startPosition;
    public GameObject rails;

    private Vector3 outposition;

    public int points;
    private bool active;





    /// <summary>
    /// Home and parking positions are read once here, so later moves of the piece or the rails
    /// object do not change them.
    /// </summary>
    void Start()
    {
        startPosition = transform.position;
        outposition = rails.transform.position;
        active = true;

    }

    public void ResetPosition()
    {

        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<MeshCollider>().enabled = false;
        active = true;
        StartCoroutine("Reset");

    }

    public void ResetPositionToCenter()
    {

        transform.position = new Vector3(0.0048f, -0.03f, -0.0035f);
        
        active = true;
    }

    private void OnTriggerExit(Collider other)
    {

        if (other.tag == "Pocket")
        {
            active = false;
            transform.position = outposition;

            GetComponent<Rigidbody>().velocity = Vector3.zero;



            if (GameManager.Instance.multiplayer == true)
            {


                // A red pocketing is counted while the count is 18 or less; other pieces are
                // counted only while it is below 18, and red as the last piece left at 18.
                if (OnlineGameplay.Instance.pieceCount <= 18 && OnlineGameplay.Instance.red == true)
                {
                    OnlineGameplay.Instance.missed = false;
                    OnlineGameplay.Instance.AddPoints(points);
                    // Example: with red already set, pocketing another piece adds its points and
                    // then clears redattempt, so the next SwitchTurn keeps the red's 50.
                    OnlineGameplay.Instance.redattempt = false;
                }

                else if ((OnlineGameplay.Instance.pieceCount < 18 || points == 50) && OnlineGameplay.Instance.red == false)
                {
                    OnlineGameplay.Instance.missed = false;
                    OnlineGameplay.Instance.AddPoints(points);
                }



            }
        }

        if (other.tag == "Bound")
        {
            // Already at home, the piece is reset by ResetPosition with physics off, and Reset
            // restores gravity and the collider after its first step.
            transform.position = startPosition;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            ResetPosition();

        }
    }

    IEnumerator Reset()
    {
        while (true)
        {
            // One 0.05 step per physics-length wait: a piece 0.5 away arrives in 10 steps, and
            // MoveTowards lands exactly on the target, so the check succeeds.
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            transform.position = Vector3.MoveTowards(transform.position, startPosition, 0.05f);

            if (transform.position == startPosition)
            {
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<MeshCollider>().enabled = true;
                StopCoroutine("Reset");
            }
        }
    }
}
