/*
 * Runs a two-player match over a Photon room, where the turn follows ownership of the striker's
 * and pieces' PhotonViews and the controls unlock only for the owner. Start connects, and Connect
 * polls every 2 seconds until ready, then joins a random room or creates one and waits in Wait for
 * a second player before CheckTurn. Ending a turn spins the board and hands ownership to the other
 * player; WaitForTurn polls until ownership comes back, flips the local flags through SwitchTurn2
 * and unlocks the controls. Scoring mirrors the CPU mode, and a count of 19 shows the result while
 * Quit leaves the room.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineGameplay : Photon.MonoBehaviour
{

    public static OnlineGameplay Instance;
    public GameObject[] pieces;
    public bool missed;
    public Text p1;
    public Text p2;

    public bool player1, player2;
    /// <summary>
    /// connect is set only when this client joined an existing room, and it makes Connect start
    /// WaitForTurn.
    /// </summary>
    public bool red, redattempt, connect;
    

    public int player1Points, player2Points;

    public int pieceCount;

    public GameObject striker, board;
    public Button restart, pause;
    public CanvasGroup controls;





    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        else
        {
            // A second OnlineGameplay removes itself, so Instance stays the first one.
            Destroy(this);
        }

        striker.SetActive(true);
        player1 = true;
        p1.color = Color.red;
        p2.color = Color.white;
        player2 = false;
        red = false;
        redattempt = false;
        connect = false;
        player1Points = 0;
        player2Points = 0;
        pieceCount = 0;
        missed = true;
        ResetAll();
        controls.interactable = false;

        PhotonNetwork.ConnectUsingSettings("1.0");
        // "1.0" is the game version for ConnectUsingSettings; Connect then runs every 2 seconds,
        // first after 2.
        InvokeRepeating("Connect", 2.0f, 2.0f);

    }

    /// <summary>
    /// Runs once the room has two players; it hands the objects over only while player1 is set.
    /// </summary>
    void CheckTurn()
    {

        //is player number 1
        
        if(player1 == true)
        {
            
            SwapOwnership();
            // The striker went to the other player: the controls stay locked until WaitForTurn.
            controls.interactable = false;
        }


    }

    /// <summary>
    /// Gives the striker and every piece to the other entry of PhotonNetwork.playerList, chosen by
    /// the local flags: index 1 while player1 is set, index 0 while player2 is. The list needs two
    /// entries, or the logging and indexing throw.
    /// </summary>
    void SwapOwnership()
    {

        Debug.Log(PhotonNetwork.playerList[0].ID);
        Debug.Log(PhotonNetwork.playerList[1].ID);
        Debug.Log(PhotonNetwork.player.ID);
        controls.interactable = false;

        if(player1 == true)
        {
            striker.GetComponent<PhotonView>().TransferOwnership(PhotonNetwork.playerList[1].ID);
            for (int a = 0; a < pieces.Length; a++)
            {
                pieces[a].GetComponent<PhotonView>().TransferOwnership(PhotonNetwork.playerList[1].ID);

            }
        }

        else if(player2 == true)
        {
            striker.GetComponent<PhotonView>().TransferOwnership(PhotonNetwork.playerList[0].ID);
            for (int a = 0; a < pieces.Length; a++)
            {
                pieces[a].GetComponent<PhotonView>().TransferOwnership(PhotonNetwork.playerList[0].ID);

            }
        }


        // WaitForTurn sets the flags and calls SwitchTurn2 once the striker is handed back.
        if(player1 == false)
        {
            StartCoroutine("WaitForTurn");
        }

        else if(player2 == false)
        {
            StartCoroutine("WaitForTurn");
            
        }
        

            
            
            


    }

   /// <summary>
   /// Polls every 2 seconds until this client owns the striker. Example: with player1 true and
   /// player2 false, the second branch runs, player1 stays true, and SwitchTurn2 turns that into
   /// player1 false and player2 true.
   /// </summary>
   IEnumerator WaitForTurn()
    {


        while (striker.GetComponent<PhotonView>().ownerId != PhotonNetwork.player.ID)
        {
            
            yield return new WaitForSeconds(2.0f);
        }

        if (player1 == false)
        {
            player2 = true;
            SwitchTurn2();
        }

        else if (player2 == false)
        {
            player1 = true;
            SwitchTurn2();
        }

        controls.interactable = true;
        StopCoroutine("WaitForTurn");

    }

    /// <summary>
    /// Repeats until the client is connected and ready; then it joins a random room if any exist,
    /// or else creates one, and cancels its own repeat.
    /// </summary>
    void Connect()
    {
        if (PhotonNetwork.connectedAndReady)

        {

            Debug.Log("Connected");
            Debug.Log(PhotonNetwork.countOfRooms);

            if (PhotonNetwork.countOfRooms > 0)
            {

                PhotonNetwork.JoinRandomRoom();
                connect = true;
            }

            else
            {
                Debug.Log("Room created");
                // Names run from room0 to room999; PlayerTtl 1200000 ms keeps a dropped player's
                // slot for 20 minutes.
                PhotonNetwork.CreateRoom("room" + Random.Range(0, 1000).ToString(), new RoomOptions { MaxPlayers = 2, PlayerTtl = 1200000 }, null);
                connect = false;
                StartCoroutine("Wait");


            }

            CancelInvoke("Connect");

        }

        if(connect)
        {
            StartCoroutine("WaitForTurn");
        }

    }

    /// <summary>
    /// Checks about once per frame until the room holds two players, then CheckTurn makes the first
    /// hand-over.
    /// </summary>
    IEnumerator Wait()
    {
        

        yield return new WaitForSeconds(2.0f);

        while (PhotonNetwork.room.PlayerCount != 2)
        {
            Debug.Log(PhotonNetwork.room.PlayerCount);
            yield return new WaitForSeconds(Time.deltaTime);

        }

        CheckTurn();
        StopCoroutine("Wait");
    }



    /// <summary>
    /// Same turn flip and red reversal as SwitchTurn, without spinning the board or handing over
    /// ownership; WaitForTurn calls it on the client that gets the turn back.
    /// </summary>
    public void SwitchTurn2()
    {

    

        if (player1 == true)
        {

            if (redattempt == true)
            {
                redattempt = false;
                player1Points -= 50;

                p1.text = "Player 1 Points: " + player1Points.ToString();
                red = false;
                pieces[0].GetComponent<OnlinePiece>().ResetPositionToCenter();
            }
            player1 = false;
            p2.color = Color.red;
            p1.color = Color.white;
            player2 = true;
           

        }


        else
        {

            if (redattempt == true)
            {

                redattempt = false;
                player2Points -= 50;

                p2.text = "Player 2 Points: " + player2Points.ToString();

                red = false;
                pieces[0].GetComponent<OnlinePiece>().ResetPositionToCenter();
            }

            player1 = true;
            p1.color = Color.red;
            p2.color = Color.white;
            player2 = false;
            
        }
        missed = true;

    }



    /// <summary>
    /// Flips the local turn and reverses a pending red for the outgoing side; unlike the CPU mode,
    /// this leaves pieceCount as it is. Turn then spins the board and starts the hand-over.
    /// </summary>
    public void SwitchTurn()
    {

        if (player1 == true)
        {

            if (redattempt == true)
            {
                redattempt = false;
                player1Points -= 50;

                p1.text = "Player 1 Points: " + player1Points.ToString();
                red = false;
                pieces[0].GetComponent<OnlinePiece>().ResetPositionToCenter();
            }          
            player1 = false;
            p2.color = Color.red;
            p1.color = Color.white;
            player2 = true;

           
        }

        

        else
        {

            if (redattempt == true)
            {

                redattempt = false;
                player2Points -= 50;

                p2.text = "Player 2 Points: " + player2Points.ToString();

                red = false;
                pieces[0].GetComponent<OnlinePiece>().ResetPositionToCenter();
            }

            player1 = true;
            p1.color = Color.red;
            p2.color = Color.white;
            player2 = false;

        }
        StartCoroutine("Turn");
        missed = true;

    }

    IEnumerator Turn()
    {
        striker.GetComponent<Rigidbody>().useGravity = false;
        striker.GetComponent<MeshCollider>().enabled = false;

        // 90 steps of 2 degrees turn the board 180 degrees; each wait is a tenth of a frame's
        // delta, so in practice the board turns one step per frame.
        for (int i = 0; i < 90; i++)
        {
            yield return new WaitForSeconds(Time.deltaTime / 10.0f);
            board.transform.Rotate(new Vector3(0, 2.0f, 0));

        }

        striker.GetComponent<OnlineStriker>().ResetPosition();
        Invoke("SwapOwnership", 2.0f);
        StopCoroutine("Turn");
    }

    /// <summary>
    /// Credits the side whose flag is set and counts one pocketing; 50 points marks red and a
    /// pending attempt. The 19th pocketing hides the striker, writes the result and starts Quit.
    /// </summary>
    public void AddPoints(int points)
    {

        if(points == 50)
        {
            redattempt = true;
            red = true;
        }


        if(player1 == true)
        {
            player1Points += points;
            p1.text = "Player 1 Points: " + player1Points.ToString();
        }

        if(player2 == true)
        {
            player2Points += points;
            p2.text = "Player 2 Points: " + player2Points.ToString();
        }

        

        pieceCount++;

        if (pieceCount == 19)
        {
            striker.SetActive(false);
            
            

            if (player1Points == player2Points)
                
            {
                p1.text = "Draw!";

                p2.text = "Draw!";

            }

            else if (player1Points > player2Points)

            {
                p1.text = "Player 1 Wins!";
                p2.text = "Player 2 Loses!";

            }

            else if (player2Points > player1Points)

            {
                p1.text = "Player 1 Loses!";
                p2.text = "Player 2 Wins!";

            }

            StartCoroutine("Quit");
        }
    }

    /// <summary>
    /// One frame later, clears both turn flags, the scores and the board rotation and sends
    /// everything home. The result texts stay for 3 seconds; then the menu shows, the room is left
    /// and this object is disabled.
    /// </summary>
    IEnumerator Quit()
    {
        yield return null;

        player1 = false;
        player2 = false;
        red = false;
        redattempt = false;
        connect = false;
        missed = true;
        player1Points = 0;
        player2Points = 0;
        pieceCount = 0;
        p1.color = Color.red;
        p2.color = Color.white ;
        board.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        ResetAll();
        yield return new WaitForSeconds(3.0f);

        p2.text = "Player 2 Points: " + player1Points.ToString();
        p1.text = "Player 1 Points: " + player1Points.ToString();

        GameManager.Instance.mainMenu.SetActive(true);
        GameManager.Instance.multiplayer = false;
        PhotonNetwork.LeaveRoom();
        gameObject.SetActive(false);
        StopCoroutine("Quit");
        
    }

    public void Restart()
    {
        restart.interactable = false;
        pause.interactable = false;
        connect = false;

        StartCoroutine("RestartWait");


    }

    /// <summary>
    /// Both turn flags end false, so AddPoints credits no side until a turn switch sets one.
    /// </summary>
    IEnumerator RestartWait()
    {
        yield return new WaitForSeconds(2.0f);
        player1Points = 0;
        player2Points = 0;
        player1 = false;
        player2 = false;
        red = false;
        redattempt = false;
        p1.color = Color.red;
        p2.color = Color.white;
        pieceCount = 0;
        missed = true;

        p2.text = "Player 2 Points: " + player1Points.ToString();
        p1.text = "Player 1 Points: " + player1Points.ToString();
        board.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        ResetAll();
        restart.interactable = true;
        pause.interactable = true;
        StopCoroutine("Restart");
    }

    /// <summary>
    /// Only positions are reset here, with piece velocity cleared first; every caller resets the
    /// flags and scores itself.
    /// </summary>
    public void ResetAll()
    {
        striker.GetComponent<OnlineStriker>().ResetPosition();
        for (int a = 0; a < pieces.Length; a++)
        {
            pieces[a].GetComponent<Rigidbody>().velocity = Vector3.zero;
            pieces[a].GetComponent<OnlinePiece>().ResetPosition();

        }
    }

    /// <summary>
    /// timeScale 0 also holds this object's WaitForSeconds and Invoke timers, including
    /// WaitForTurn's polling and a pending SwapOwnership.
    /// </summary>
    public void PauseClicked()

    {
        GameManager.Instance.onlineGameplay.SetActive(false);
        GameManager.Instance.gameOver.SetActive(false);
        GameManager.Instance.pause.SetActive(true);
        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Leaves the room and hides the striker, board and this screen; scores and flags keep their
    /// values.
    /// </summary>
    public void QuitClicked()
    {

        PhotonNetwork.LeaveRoom();
        striker.SetActive(false);
        board.SetActive(false);
        GameManager.Instance.onlineGameplay.SetActive(false);
        GameManager.Instance.gameOver.SetActive(false);
        GameManager.Instance.mainMenu.SetActive(true);


    }
}
