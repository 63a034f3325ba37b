/*
 * Drives practice mode: the first instance becomes Instance, and starting or resetting returns the
 * striker and every piece to their start spots. Pausing hides the panel, freezes time and may show
 * an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gameplay : BaseMenu
{
    public static Gameplay Instance;
    public GameObject[] pieces;
    public GameObject striker, pause;


    // Use this for initialization
    void Start()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(this);
        
        
        striker.SetActive(true);
        ResetAll();
        
    }

    public void ResetAll()
    {
        striker.GetComponent<Striker>().ResetPosition();
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
            pieces[i].GetComponent<Piece>().ResetPosition();
        }
    }

    public void PauseClicked()
    {
        GameManager.Instance.gameplay.SetActive(false);
        GameManager.Instance.pause.SetActive(true);
        // A time scale of 0 halts physics and timed waits until Pause sets it back to 1.
        Time.timeScale = 0;
        if (GameManager.Instance.AdsRemoved == "False")
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
    }

}
