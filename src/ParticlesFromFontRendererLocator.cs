using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references for the text renderer: target texture, camera and the UI Text drawn into it.
/// </summary>
public class ParticlesFromFontRendererLocator : MonoBehaviour
{
    //the camera, which we're using to render to a target, has to itself render this I guess
    public RenderTexture Texture;

    public ParticlesFromFontRendererCamera Camera;
    public Text Text;
}
