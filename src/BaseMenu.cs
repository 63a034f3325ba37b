/*
 * Base class for the menu panels, with overridable back and next handlers and appear and disappear
 * hooks, all empty.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{

    public virtual void BackBtnPressed()
    {

    }

    public virtual void NextButtonPressed()
    {

    }

    public void MenuWillAppear()
    {

    }

    public void MenuDidAppear()
    {

    }

    public void MenuWillDisappear()
    {

    }

    public void MenuDidDisappear()
    {

    }
}
