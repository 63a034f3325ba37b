using UnityEngine;

/// <summary>
/// Sits on the main camera and switches its field of view between the game view and the menu
/// view.
/// </summary>
public class FieldOfView : MonoBehaviour
{
    public float gameView, menuView;

    // Called on entering a mode.
    public void SetGameView()
    {
        GetComponent<Camera>().fieldOfView = gameView;
    }

    // Called on going back to the menu.
    public void SetMenuView()
    {
        GetComponent<Camera>().fieldOfView = menuView;
    }
}
