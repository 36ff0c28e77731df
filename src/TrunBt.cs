/*
 * Forwards press and release of this control to the player controller, turning left or right per
 * isLeft.
 */
using UnityEngine;

public class TrunBt : MonoBehaviour {
    public bool isLeft = false;

    void OnPress(bool isDown)
    {
        if (isLeft)
        {
            GameManager.Instance.GetPlayerCtrl().TurnLeft(isDown);
        }
        else
        {
            GameManager.Instance.GetPlayerCtrl().TurnRight(isDown);
        }
    }
}
