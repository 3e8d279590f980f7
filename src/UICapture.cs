/*
 * Copies a screen region, bounded by the range rect, into a texture shown on the RawImage. Setting
 * capture starts one capture on the next Update. Capture hides the image and builds a new texture.
 * A coroutine then reads the pixels at end of frame, shows the image and runs the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UICapture : MonoBehaviour
{
    public bool capture = false;
    public UnityEngine.Camera cam;
    public Canvas canvas;
    public RectTransform range;
    public RawImage img;
    public UnityAction CallBack;
    Texture2D tex;

    public UICapture()
    {
    }

    public void Capture()
    {
        this.img.gameObject.SetActive(false);
        if (this.tex != null)
        {
            Destroy(this.tex);
        }
        // The size is the rect size in screen pixels; for example, a 200x100 rect at scale factor
        // 1.5 gives 300x150.
        this.tex = new Texture2D(System.Convert.ToInt32(this.range.rect.width * this.canvas.scaleFactor), System.Convert.ToInt32(this.range.rect.height * this.canvas.scaleFactor), TextureFormat.RGBA32, false);
        this.StartCoroutine(this.takeScreenShot());
    }

    public IEnumerator takeScreenShot()
    {
        // ReadPixels must wait until the frame has finished rendering.
        yield return new WaitForEndOfFrame();

        Vector2 pos = RectTransformUtility.WorldToScreenPoint(this.cam, this.range.transform.position);

        // The region runs rightward and downward from the rect's screen position.
        this.tex.ReadPixels(new Rect(pos.x, pos.y - this.tex.height, this.tex.width, this.tex.height), 0, 0);
        this.tex.Apply();
        this.img.texture = this.tex;
        this.img.gameObject.SetActive(true);

        if (this.CallBack != null)
        {
            this.CallBack();
        }
    }

    void Update()
    {
        if (this.capture)
        {
            this.capture = false;
            this.Capture();
        }
    }

    void OnDestroy()
    {
        Destroy(this.tex);
    }
}
