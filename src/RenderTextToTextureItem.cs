/*
 * Carries one text render request from the emitter controller to the renderer and back, gaining
 * the rendered texture and its area on the way.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderTextToTextureItem
{
    public ParticlesFromFontEmitterController Controller;
    public string Text;
    public ParticlesFromFontRendererController Renderer;
    public Texture2D RenderedTexture2D;
    public Rect RenderedTextureArea;
}
