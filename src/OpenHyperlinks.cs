/*
 * Opens links embedded in TextMeshPro text. On a click it finds the link under the mouse position
 * and passes that link's ID to Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public TextMeshProUGUI pTextMeshPro;
    public Camera pCamera;
    
    public void OnPointerClick (PointerEventData eventData)
    {
        // FindIntersectingLink returns -1 when no link lies under the pointer, so clicks on plain
        // text do nothing.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(pTextMeshPro, Input.mousePosition, pCamera);

        if (linkIndex != -1)
        {
            TMP_LinkInfo linkInfo = pTextMeshPro.textInfo.linkInfo[linkIndex];
            Application.OpenURL(linkInfo.GetLinkID());
        }
    }

    public void OnPointerDown (PointerEventData eventData)
    {
    }

    public void OnPointerUp (PointerEventData eventData)
    {
    }
}
