/*
 * Holds the nested ParticlePoint type: a pixel position in the rendered text texture plus its
 * brightness, used to order particles.
 */
using UnityEngine;

public class ParticlesFromFontEmitterLocator : MonoBehaviour
{
    public class ParticlePoint
    {
        public Vector2 position;
        public float Intensity;
    }
}
