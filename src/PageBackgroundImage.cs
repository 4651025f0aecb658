/*
 * Recolours the Image on the same GameObject, which Awake caches.
 */
using UnityEngine;

public class PageBackgroundImage : MonoBehaviour
{
    UnityEngine.UI.Image backGroundImage;

    void Awake()
    {
        backGroundImage = GetComponent<UnityEngine.UI.Image>();
    }

    public void SetColor(Color value)
    {
        backGroundImage.color = value;
    }
}
