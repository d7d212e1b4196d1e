using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders texts for the particle emitters, one at a time, through the locator's camera.
/// </summary>
public class ParticlesFromFontRendererController : MonoBehaviour
{
    public static ParticlesFromFontRendererController Instance;

    public ParticlesFromFontRendererLocator Locator;

    private Queue<RenderTextToTextureItem> items = new Queue<RenderTextToTextureItem>();

    //the item the camera is rendering, null while it is free
    private RenderTextToTextureItem rendering;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void RenderTextToTexture(RenderTextToTextureItem item)
    {
        items.Enqueue(item);
    }

    void Update()
    {
        // The camera holds only one item, so the next one waits until it has been rendered.
        if (rendering == null && items.Count > 0)
        {
            rendering = items.Dequeue();
            Locator.Text.text = rendering.Text;
            Locator.Camera.PrepareForRender(rendering);
        }
    }

    //called by the camera once the text is in the render texture
    public void CameraOnPostRenderCallback(RenderTextToTextureItem item)
    {
        rendering = null;

        RenderTexture.active = Locator.Texture;
        Texture2D texture = new Texture2D(Locator.Texture.width, Locator.Texture.height);
        texture.ReadPixels(new Rect(0, 0, Locator.Texture.width, Locator.Texture.height), 0, 0);
        texture.Apply();
        RenderTexture.active = null;

        item.RenderedTexture2D = texture;
        item.RenderedTextureArea = new Rect(0, 0, texture.width, texture.height);
        item.Renderer = this;

        item.Controller.OnParticlesForTextRenderCompleteCallback(item);
    }
}
