using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Closing hides only this panel; the main menu is not re-shown here.
/// </summary>
public class Instructions : BaseMenu
{
    public void CloseClicked()
    {
        GameManager.Instance.instructions.SetActive(false);
    }
}
