using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Local two-player match controller: tracks whose turn it is, scores and the pocketed-piece
/// count, and turns the board round for the player whose turn it is.
/// </summary>
public class OfflineGameplay : BaseMenu
{

    public bool missed;
    public Text p1, p2, turnChange;

    public bool player1, player2;
    public bool red, redattempt;

    public int player1Points, player2Points;

    /// <summary>
    /// Counts pocketings; a red pocketing that is not followed up is taken back off in SwitchTurn,
    /// so 19 means the board is cleared.
    /// </summary>
    public int pieceCount;

    public static OfflineGameplay Instance;
    public GameObject[] pieces;
    public GameObject striker, board, turnBox;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second OfflineGameplay removes itself, so Instance stays the first one.
            Destroy(this);
        }
        ResetAll();
    }

    public void SwitchTurn()
    {
        turnBox.SetActive(true);

        if (player1 == true)
        {
            // Red was pocketed but no piece followed on the next shot: the 50 points and the count
            // are taken back and red returns to the centre.
            if (redattempt == true)
            {
                redattempt = false;
                player1Points -= 50;
                pieceCount--;
                p1.text = "Player 1 Points: " + player1Points.ToString();
                red = false;
                pieces[0].GetComponent<Piece>().ResetPositionToCenter();
            }

            player1 = false;
            p2.color = Color.red;
            p1.color = Color.white;
            player2 = true;
            turnChange.text = GameManager.Instance.p2Name + "'s Turn";
        }
        else
        {
            if (redattempt == true)
            {
                redattempt = false;
                player2Points -= 50;
                pieceCount--;
                p2.text = "Player 2 Points: " + player2Points.ToString();
                red = false;
                pieces[0].GetComponent<Piece>().ResetPositionToCenter();
            }

            player1 = true;
            p1.color = Color.red;
            p2.color = Color.white;
            player2 = false;
            turnChange.text = GameManager.Instance.p1Name + "'s Turn";
        }
        // Turn is started by name, so only the string overload of StopCoroutine can stop it.
        StartCoroutine("Turn");
        // Assumes a miss until a pocketing in the coming shot clears the flag.
        missed = true;
    }

    /// <summary>
    /// Raises the striker to y = 0.02 with physics off, then spins the board 45 x 4 = 180 degrees
    /// so the other side faces the camera.
    /// </summary>
    IEnumerator Turn()
    {
        striker.GetComponent<MeshCollider>().enabled = false;
        striker.GetComponent<Rigidbody>().useGravity = false;

        Vector3 temp = new Vector3(striker.transform.position.x, 0.02f, striker.transform.position.z);

        // The loop needs an exact match; MoveTowards reaches the target exactly once it is within
        // 0.05 of it.
        while (striker.transform.position != temp)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            striker.transform.position = Vector3.MoveTowards(striker.transform.position, temp, 0.05f);
        }

        for (int i = 0; i < 45; i++)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            board.transform.Rotate(new Vector3(0, 4.0f, 0));
        }

        yield return new WaitForSeconds(1.0f);
        // The striker's Reset hides turnBox once the striker is home.
        striker.GetComponent<Striker>().ResetPosition();
        StopCoroutine("Turn");
    }

    public void AddPoints(int points)
    {
        // A 50-point piece marks the red as pocketed; the next SwitchTurn without another
        // pocketing undoes it.
        if (points == 50)
        {
            redattempt = true;
            red = true;
        }

        if (player1 == true)
        {
            player1Points += points;
            p1.text = "Player 1 Points: " + player1Points.ToString();
        }

        if (player2 == true)
        {
            player2Points += points;
            p2.text = "Player 2 Points: " + player2Points.ToString();
        }

        pieceCount++;

        // Match ends at 19 pocketings; a tie and each win branch write different texts.
        if (pieceCount == 19)
        {
            striker.SetActive(false);
            turnBox.SetActive(true);

            if (player1Points == player2Points)
            {
                p1.text = string.Empty;
                p2.text = string.Empty;
                turnChange.text = "Draw!";
            }
            else if (player1Points > player2Points)
            {
                p1.text = GameManager.Instance.p1Name + " Wins!";
                p2.text = GameManager.Instance.p2Name + " Loses!";
            }
            else
            {
                p1.text = GameManager.Instance.p1Name + " Loses!";
                p2.text = GameManager.Instance.p2Name + " Wins!";
            }

            StartCoroutine("Quit");

            if (GameManager.Instance.AdsRemoved == "False")
            {
                ConsoliAds.Instance.ShowInterstitial(2);
            }
        }
    }

    /// <summary>
    /// Waits 3 seconds to show the result, resets the board, then waits 3 more before going back to
    /// the main menu.
    /// </summary>
    IEnumerator Quit()
    {
        yield return new WaitForSeconds(3.0f);

        // ResetAll also puts player 1 on turn and clears the scores, the count and the red flags.
        board.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        ResetAll();
        yield return new WaitForSeconds(3.0f);

        p2.text = "Player 2 Points: 0";
        p1.text = "Player 1 Points: 0";
        turnBox.SetActive(false);

        GameManager.Instance.mainMenu.SetActive(true);
        GameManager.Instance.multiplayer = false;
        gameObject.SetActive(false);
        StopCoroutine("Quit");
    }

    public void ResetAll()
    {
        striker.SetActive(true);
        turnBox.SetActive(false);
        player1 = true;
        p1.color = Color.red;
        p2.color = Color.white;
        player2 = false;
        red = false;
        redattempt = false;
        player1Points = 0;
        player2Points = 0;
        pieceCount = 0;
        missed = true;

        // AIGameplay names player 2 "CPU"; two players on one device name it back.
        GameManager.Instance.p2Name = "Player 2";
        p2.text = "Player 2 Points: " + player2Points.ToString();
        p1.text = "Player 1 Points: " + player1Points.ToString();

        striker.GetComponent<Striker>().ResetPosition();
        for (int a = 0; a < pieces.Length; a++)
        {
            pieces[a].GetComponent<Rigidbody>().velocity = Vector3.zero;
            pieces[a].GetComponent<Piece>().ResetPosition();
        }
    }

    /// <summary>
    /// Hides the practice panel, not this one, as AIGameplay does; this panel stays shown under the
    /// pause, which is how Pause.ResumeClicked finds it.
    /// </summary>
    public void PauseClicked()
    {
        GameManager.Instance.gameplay.SetActive(false);
        GameManager.Instance.pause.SetActive(true);
        // timeScale 0 freezes physics and any WaitForSeconds coroutines until it is restored.
        Time.timeScale = 0.0f;
        if (GameManager.Instance.AdsRemoved == "False")
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
    }
}
