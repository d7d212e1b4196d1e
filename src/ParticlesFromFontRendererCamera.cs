using UnityEngine;

public class ParticlesFromFontRendererCamera : MonoBehaviour
{
    private RenderTextToTextureItem _item = null;
    /// <summary>
    /// The camera stays inactive until an item is queued; only one item is held, so a second call
    /// before the render replaces the first.
    /// </summary>
    public void PrepareForRender(RenderTextToTextureItem item)
    {
        _item = item;
        gameObject.SetActive(true); //turn on!
    }

    //after the camera has rendered, we trigger this
    public void OnPostRender()
    {
        RenderTextToTextureItem item = _item;
        // The item is cleared before the callback so a later render never reports it twice.
        _item = null;

        try
        {
            //information should be put into the physical render texture now

            //signal that we are done and shouldn't get called again
            ParticlesFromFontRendererController.Instance.CameraOnPostRenderCallback(item);
        }
        finally
        {
            // Runs even if the callback throws, so the camera cannot keep rendering every frame.
            gameObject.SetActive(false);
        }
    }
}
