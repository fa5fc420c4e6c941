/*
 * Calls ShopUI.ScrollMove each time this object is pressed down; releases are ignored.
 */
using UnityEngine;

public class Control_Check_OnPress : MonoBehaviour {

    void OnPress(bool isPress)
    {
        if (isPress == true)
        {
            Singleton<ShopUI>.GetInstance.ScrollMove();
        }
    }
}
