/*
 * Scrolls a RawImage's texture by moving its uvRect each frame by _scrollSpeed times the frame's
 * elapsed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollUVImage : MonoBehaviour
{
    [SerializeField]
    private Vector2 _scrollSpeed;

    [SerializeField]
    private RawImage _rawImage; 
    // Update is called once per frame
    void Update()
    {
        Rect rectuv = _rawImage.uvRect;
        rectuv.position += _scrollSpeed * Time.deltaTime;
        _rawImage.uvRect = rectuv;
    }
}
