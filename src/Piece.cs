/*
 * Controls one carrom piece: it remembers its start spot and a holding spot beside the board. When
 * it leaves a pocket trigger it moves to the holding spot, and when reset it glides back home. In
 * local multiplayer a pocketed piece also scores through the OfflineGameplay singleton, clearing
 * its missed flag so the striker's turn check keeps the turn. Its tag switches between ActivePiece
 * and InactivePiece to mark whether it is in play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Piece : MonoBehaviour
{
	Vector3 startPosition, outposition;
	public GameObject rails;
	public int points;
	bool active;

    // Use this for initialization
    void Start()
    {
        startPosition = transform.position;
        outposition = rails.transform.position;
        active = true;
    }	

    public void ResetPosition()
    {
        // Gravity and the collider stay off during the glide so the piece passes through the
        // others; the Reset coroutine turns both back on when it arrives.
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<MeshCollider>().enabled = false;
        active = true;
        StartCoroutine("Reset");
    }

    public void ResetPositionToCenter()
    {
        transform.position = new Vector3(0.0048f, -0.03f, -0.0035f);
        transform.tag = "ActivePiece";
        active = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Pocket")
        {
            active = false;
            transform.position = outposition;
            transform.tag = "InactivePiece";
            SoundManager.Instance.Play_OneShot(SoundManager.Instance.pocket);
            GetComponent<Rigidbody>().velocity = Vector3.zero;

            if(GameManager.Instance.multiplayer==true)
            {
               
                // While red is true a pocket still scores at pieceCount 18; otherwise pieceCount
                // must be below 18, unless red itself is the last piece left.
                if (OfflineGameplay.Instance.pieceCount <=18 && OfflineGameplay.Instance.red == true)
                {
                    OfflineGameplay.Instance.missed = false; 
                    OfflineGameplay.Instance.AddPoints(points);
                    OfflineGameplay.Instance.redattempt = false;

                }

              else if ((OfflineGameplay.Instance.pieceCount < 18 || points == 50) && OfflineGameplay.Instance.red == false)
                {
                    OfflineGameplay.Instance.missed = false;
                    OfflineGameplay.Instance.AddPoints(points);

                }

            }
         
        }

        if (other.tag == "Bound")
        {
            // Snapping home first means the glide coroutine finds the piece already at its start
            // spot on the first step.
            transform.position = startPosition;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            ResetPosition();
        }


    }

    IEnumerator Reset()
    {
        while (true)
        {

            // Each fixed tick moves it at most 0.05 units, so a piece 0.2 units away arrives after
            // four steps, and exact equality then holds.
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            transform.position = Vector3.MoveTowards(transform.position, startPosition, 0.05f);

            if (transform.position == startPosition)
            {
                transform.tag = "ActivePiece";
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<MeshCollider>().enabled = true;
                StopCoroutine("Reset");
            }


        }

    }
}
