/*
 * Runs a one-player match against the CPU: it holds both scores, the turn flags, the red flags and
 * a pocketing count, and rewrites the score and turn texts whenever they change. Pocketings come
 * in through AddPoints on the static Instance. SwitchTurn passes the turn, takes back a red still
 * pending and spins the board with the Turn coroutine. The CPU's shot is a chain of delayed calls:
 * SetAIPosition slides the striker, MoveToPosition then calls SetAIPieceToPlay, which schedules
 * SetAIRotation, which schedules SetAIThrust and the strike. A count of 19 shows the result, and
 * Quit resets everything and returns to the main menu; Restart resets without leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AIGameplay : BaseMenu
{

    public bool missed;
    public Text p1;
    public Text p2;
    public Text turnChange;

    /// <summary>
    /// Turn flags: after ResetAll exactly one is true; AddPoints credits the side that is set and
    /// SwitchTurn swaps them.
    /// </summary>
    public bool player1, player2;
    /// <summary>
    /// A 50-point pocketing in AddPoints sets both; if redattempt is still set when the turn
    /// switches, SwitchTurn removes those 50 points and one count from the outgoing side and sends
    /// pieces[0] to the centre.
    /// </summary>
    public bool red, redattempt;

    public int player1Points, player2Points;

    /// <summary>
    /// Counted pocketings: AddPoints adds one per call, a reversed red removes one, and the call
    /// that makes it 19 ends the match.
    /// </summary>
    public int pieceCount;

    public static AIGameplay Instance;
    public GameObject[] pieces;
    public GameObject striker, board, turnBox;
    public Button pause;
    public Button strike;
    public AIStriker offlineStriker;
    private float position;


    public GameObject[] piecesOnBoard;
    public GameObject[] pockets;
    private GameObject pieceToPlay;
    private int randPiecePick;


    void Start()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AI Game");
        if (Instance == null)
        {
            Instance = this;
        }

        else
        {
            // A second AIGameplay removes itself, so Instance stays the first one.
            Destroy(this);
        }
        ResetAll();
    }

    public void SwitchTurn()
    {
        turnBox.SetActive(true);

        if (player1 == true)
        {
            Debug.Log("switch to p2");

            // Handing the turn to the CPU: the player's aiming controls and strike button are
            // hidden, and pause is locked until SwitchTurn gives the turn back or ResetAll runs.
            if(GameManager.Instance.p2Name == "CPU")
            {
                offlineStriker.power.gameObject.SetActive(false);
                offlineStriker.position.gameObject.SetActive(false);
                offlineStriker.rotation.gameObject.SetActive(false);
                pause.interactable = false;
                strike.gameObject.SetActive(false);
                // SetAIPosition runs 5 seconds later, while Turn lowers the striker, spins the
                // board and resets the striker; a shorter delay could let the CPU move the striker
                // before that reset.
                Invoke("SetAIPosition", 5.0f);
            }

            // Example: player 1 pockets red (score 50, count 1) and the turn switches with
            // redattempt still set, so the score drops to 0, the count to 0 and pieces[0] returns
            // to the centre.
            if (redattempt == true)
            {
                redattempt = false;
                player1Points -= 50;
                pieceCount--;

                p1.text = GameManager.Instance.p1Name + " Points: " + player1Points.ToString();
                red = false;


                pieces[0].GetComponent<AIPiece>().ResetPositionToCenter();


            }
            player1 = false;

            p2.color = Color.red;
            p1.color = Color.white;
            player2 = true;


            turnChange.text = GameManager.Instance.p2Name + "'s Turn";


        }


        else
        {
            Debug.Log("switch to p1");

            if (GameManager.Instance.p2Name == "CPU")
            {
                offlineStriker.power.gameObject.SetActive(true);
                offlineStriker.position.gameObject.SetActive(true);
                offlineStriker.rotation.gameObject.SetActive(true);
                pause.interactable = true;
                strike.gameObject.SetActive(true);
                
            }

            if (redattempt == true)
            {
                redattempt = false;
                player2Points -= 50;
                pieceCount--;

                p2.text = "CPU Points: " + player2Points.ToString();
                red = false;

                pieces[0].GetComponent<AIPiece>().ResetPositionToCenter();
            }

            player1 = true;
            p1.color = Color.red;
            p2.color = Color.white;
            player2 = false;


            turnChange.text = GameManager.Instance.p1Name + "'s Turn";

        }
        StartCoroutine("Turn");
        missed = true;

    }

    /// <summary>
    /// Physics is switched off so the striker can be moved by hand: it drops straight to y 0.02,
    /// keeping x and z, and the equality check ends because MoveTowards with step 0.05 lands
    /// exactly on the target.
    /// </summary>
    IEnumerator Turn()
    {
        striker.GetComponent<MeshCollider>().enabled = false;
        striker.GetComponent<Rigidbody>().useGravity = false;

        Vector3 temp = new Vector3(striker.transform.position.x, 0.02f, striker.transform.position.z);

        while (striker.transform.position != temp) {
            yield return new WaitForSeconds(Time.deltaTime);
            striker.transform.position = Vector3.MoveTowards(striker.transform.position, temp, 0.05f);
        }

        // 45 steps of 4 degrees turn the board 180 degrees about y, one step per wait; after one
        // more second the striker is sent back home.
        for (int i = 0; i < 45; i++)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            board.transform.Rotate(new Vector3(0, 4.0f, 0));

        }

        yield return new WaitForSeconds(1.0f);
        striker.GetComponent<AIStriker>().ResetPosition();
        StopCoroutine("Turn");
    }

    /// <summary>
    /// A 50-point call marks red and a pending red attempt, which SwitchTurn reverses if it is
    /// still set then; the points go to the side whose flag is set.
    /// </summary>
    public void AddPoints(int points)
    {
        if (points == 50)
        {
            redattempt = true;
            red = true;
        }

        if (player1 == true)
        {

            player1Points += points;

            p1.text = GameManager.Instance.p1Name + " Points: " + player1Points.ToString();

        }

        if (player2 == true)
        {

            player2Points += points;

            p2.text = "CPU Points: " + player2Points.ToString();

            // When the CPU scores, it shoots again: a fresh positioning is scheduled without any
            // change of turn. A second pocketing in the same shot replaces the one scheduled, so
            // the CPU still shoots once.
            CancelInvoke("SetAIPosition");
            Invoke("SetAIPosition", 5.0f);

        }


        pieceCount++;



        // A red reversed by SwitchTurn lowers the count, so that piece must be pocketed again
        // before 19 is reached.
        if (pieceCount == 19)
        {
            // The match is over, so a CPU shot scheduled by this pocketing is called off.
            CancelInvoke("SetAIPosition");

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
                p2.text = "CPU Loses!";


            }

            else if (player2Points > player1Points)

            {
                p1.text = GameManager.Instance.p1Name + " Loses!";
                p2.text = "CPU Wins!";
            }

            StartCoroutine("Quit");

            if (GameManager.Instance.AdsRemoved == "False")
            {
                ConsoliAds.Instance.ShowInterstitial(2);
            }


        }


    }

    /// <summary>
    /// Resets flags, scores, board rotation and pieces 3 seconds after the result, then after 3
    /// more seconds shows the main menu and disables this object, which stops its running
    /// coroutines.
    /// </summary>
    IEnumerator Quit()
    {
        yield return new WaitForSeconds(3.0f);

        player1 = true;
        player2 = false;
        red = false;
        redattempt = false;
        missed = true;
        player1Points = 0;
        player2Points = 0;
        pieceCount = 0;
        p1.color = Color.red;
        p2.color = Color.white;
        board.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        ResetAll();
        yield return new WaitForSeconds(3.0f);

        p2.text = "Player 2 Points: 0";
        p1.text = "Player 1 Points: 0";
        turnBox.SetActive(false);

        GameManager.Instance.mainMenu.SetActive(true);
        gameObject.SetActive(false);
        GameManager.Instance.ai = false;
        StopCoroutine("Quit");
        
    }

    public void Restart()
    {
        pause.interactable = false;

        StartCoroutine("RestartWait");


    }

    /// <summary>
    /// ResetAll, called at the end, rewrites both score texts into the CPU and player-name forms,
    /// so the texts set just before it do not stay.
    /// </summary>
    IEnumerator RestartWait()
    {
        yield return new WaitForSeconds(2.0f);
        player1Points = 0;
        player2Points = 0;
        player1 = true;
        player2 = false;
        red = false;
        redattempt = false;
        p1.color = Color.red;
        p2.color = Color.white;
        pieceCount = 0;
        missed = true;

        p2.text = "Player 2 Points: " + player2Points.ToString();
        p1.text = "Player 1 Points: " + player1Points.ToString();
        board.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        ResetAll();
        pause.interactable = true;
        StopCoroutine("Restart");
    }

    /// <summary>
    /// Opening state: player 1 to move with controls shown, zero scores and count, and the striker
    /// and every piece sent home. Start, Quit and RestartWait all end with it.
    /// </summary>
    public void ResetAll()
    {
        striker.SetActive(true);
        turnBox.SetActive(false);
        player1 = true;
        p1.color = Color.red;
        p2.color = Color.white;
        player2 = false;
        // Player 1 starts, so the controls that SwitchTurn hid for the CPU's turn come back.
        offlineStriker.power.gameObject.SetActive(true);
        offlineStriker.position.gameObject.SetActive(true);
        offlineStriker.rotation.gameObject.SetActive(true);
        pause.interactable = true;
        strike.gameObject.SetActive(true);
        red = false;
        redattempt = false;
        player1Points = 0;
        player2Points = 0;
        pieceCount = 0;
        missed = true;

        // Forcing this name makes SwitchTurn take its CPU branches on the next switch.
        GameManager.Instance.p2Name = "CPU";
        p2.text = "CPU Points: " + player2Points.ToString();
        p1.text = GameManager.Instance.p1Name + " Points: " + player1Points.ToString();

        striker.GetComponent<AIStriker>().ResetPosition();
        for (int a = 0; a < pieces.Length; a++)
        {
            // Velocity is cleared before ResetPosition so a moving piece does not carry speed into
            // its reset.
            pieces[a].GetComponent<Rigidbody>().velocity = Vector3.zero;
            pieces[a].GetComponent<AIPiece>().ResetPosition();

        }
    }

    /// <summary>
    /// timeScale 0 also stops the scaled timers here, WaitForSeconds and Invoke, so a pending CPU
    /// shot waits until time runs again.
    /// </summary>
    public void PauseClicked()

    {
        GameManager.Instance.gameplay.SetActive(false);
        GameManager.Instance.pause.SetActive(true);
        Time.timeScale = 0.0f ;
        if (GameManager.Instance.AdsRemoved == "False")
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
    }

    /// <summary>
    /// Picks the target piece: the piece nearest a pocket, when one is closer than 0.5 to it;
    /// until one is found, a random piece is taken and its distance becomes the new minimum.
    /// </summary>
    void SetAIPieceToPlay()
    {
        piecesOnBoard = GameObject.FindGameObjectsWithTag("ActivePiece");
        // While minimum is still 0.5 or more, no close piece has been taken, and a pair that is
        // not closer triggers a random pick.
        float minimum = 0.5f;
        float dis = 0;
        foreach(GameObject pocket in pockets)
        {
            // Trace: a first pair at 0.8 gives a random piece whose distance, say 0.9, becomes
            // minimum; a next pair at 0.7 is below 0.9 and becomes the target; a pair at 0.6 then
            // triggers another random pick, since 0.7 is still at least 0.5.
            for(int p = 0; p < piecesOnBoard.Length; p++)
            {
                dis = Vector3.Distance(pocket.transform.position, piecesOnBoard[p].transform.position);
                if (dis < minimum)
                {
                    minimum = dis;
                    pieceToPlay = piecesOnBoard[p];
                }

                else if(minimum >= 0.5f)
                {
                    randPiecePick = Random.Range(0, piecesOnBoard.Length);
                    pieceToPlay = piecesOnBoard[randPiecePick];
                    dis = Vector3.Distance(pocket.transform.position, piecesOnBoard[randPiecePick].transform.position);
                    minimum = dis;
                    
    
                }
            }
        }

        randPiecePick = Random.Range(0, piecesOnBoard.Length);
        offlineStriker.GetComponent<Rigidbody>().useGravity = true;
        Invoke("SetAIRotation", 1.0f);
        
    }

    /// <summary>
    /// Slides the striker to a random x between -1.36 and 1.36 (negated) over one second, keeping y
    /// and z, with the aim assist shown.
    /// </summary>
    public void SetAIPosition()
    {

        offlineStriker.aimAssist.SetActive(true);

        position = Random.Range(-1.36f, 1.36f);

        Vector3 pos = new Vector3(position * -1.0f, offlineStriker.transform.position.y, offlineStriker.transform.position.z);
        offlineStriker.transform.rotation = Quaternion.Euler(offlineStriker.transform.rotation.eulerAngles);

   
        StartCoroutine(MoveToPosition(offlineStriker.transform, pos, 1.0f));
        

    }

    /// <summary>
    /// Lerps from the start by t += deltaTime / timeToMove per frame; with timeToMove 1 at 60 fps,
    /// t reaches 1 in about 60 frames, and Lerp clamps t so the last frame lands exactly on the
    /// target. Targeting starts only after that.
    /// </summary>
    public IEnumerator MoveToPosition(Transform transform, Vector3 position, float timeToMove)
    {
        var currentPos = transform.position;
        var t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            transform.position = Vector3.Lerp(currentPos, position, t);
            yield return null;

        }

        SetAIPieceToPlay();
        

    }

    /// <summary>
    /// Drops the striker to y -0.02, turns it toward the chosen piece and schedules the thrust one
    /// second later.
    /// </summary>
    void SetAIRotation()
    {
        offlineStriker.transform.position = new Vector3(offlineStriker.transform.position.x, -0.02f, offlineStriker.transform.position.z);
        offlineStriker.transform.LookAt(pieceToPlay.transform);

        Invoke("SetAIThrust", 1.0f);
    }

    void SetAIThrust()
    {
        // A random force between 250 and 501 is stored on the striker, then AIStrike calls Strike.
        offlineStriker.thrust = Random.Range(250.0f, 501.0f);
        AIStrike();
    }

    void AIStrike()
    {
        
        
        offlineStriker.Strike();
        
    }

    






}
