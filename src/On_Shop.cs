/*
 * Opens the shop by loading scene "sShop".
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class On_Shop : MonoBehaviour
{
    public void OnTouch ()
    {
        SceneManager.LoadScene("sShop");
    }
}
