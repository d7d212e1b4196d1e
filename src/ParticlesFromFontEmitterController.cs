using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class ParticlesFromFontEmitterController : MonoBehaviour
{

    public ParticlesFromFontEmitterLocator Locator;

    //this is the max particles per a batch.. like if you want 5 numbers, and the numbers take up 
    //2000 particles, then you should say max particle count is 400, and each of the 5 effects will
    //have at most 400 particles.  This should be tuned based on performance or it will get bad.
    public int MaxParticleCountPerBatch;

    public float Scale = 16;

    public List<ParticleSystem> ParticleSystems;
    public ParticleSystem ReferenceParticleSystem;

    // Use this for initialization
    void Start()
    {
    }

    private void TestParticleSpawn()
    {
        ShowParticlesForText(DateTime.Now.ToLongTimeString());
    }

    public void ShowParticlesForText(string text)
    {
        RenderTextToTextureItem item = new RenderTextToTextureItem
        {
            Controller = this,
            Text = text
        };

        ParticlesFromFontRendererController.Instance.RenderTextToTexture(item);
    }

    public void OnParticlesForTextRenderCompleteCallback(RenderTextToTextureItem item)
    {

        //use an existing particles system if one exists.
        ParticleSystem system = null;
        // A system that has stopped playing is reused; a new one is cloned only when every pooled
        // system is still busy, so the pool grows to the peak number of overlapping texts.
        foreach (ParticleSystem particle in ParticleSystems)
        {
            if (particle.isPlaying == false)
            {
                system = particle;
                break;
            }
        }

        //we need to create one if we need to, using the reference particle system
        if (system == null)
        {
            // Clones are parented to this emitter at local origin, so every effect is centred on
            // the same spot.
            system = Instantiate(ReferenceParticleSystem, new Vector3(), Quaternion.identity, gameObject.transform);
            system.gameObject.transform.localPosition = new Vector3();

            ParticleSystems.Add(system);
        }

        // The batch cap is also held to the reference system's maxParticles, since emitting more
        // than a system can hold would be dropped.
        int maxparticles = Math.Min(MaxParticleCountPerBatch, ReferenceParticleSystem.main.maxParticles);

        IOrderedEnumerable<ParticlesFromFontEmitterLocator.ParticlePoint> particleList = GetParticles(item, maxparticles);

        // The list is ordered brightest first, so when there are more bright pixels than the cap
        // the dimmest ones are the ones left out.
        int particlesToEmit = Math.Min(particleList.Count(), maxparticles);
        CreateParticles(system, particlesToEmit, particleList, item);

    }

    /// <summary>
    /// Only pixels with grayscale above 0.5 become points; an all-dark texture yields an empty list
    /// and nothing is emitted.
    /// </summary>
    public IOrderedEnumerable<ParticlesFromFontEmitterLocator.ParticlePoint> GetParticles(RenderTextToTextureItem item, int maxParticles)
    {
        List<ParticlesFromFontEmitterLocator.ParticlePoint> points = new List<ParticlesFromFontEmitterLocator.ParticlePoint>();

        //read the rendered text texture and keep every bright pixel as a point
        for (int x = 0; x < item.RenderedTexture2D.width; x++)
        {
            for (int y = 0; y < item.RenderedTexture2D.height; y++)
            {
                // GetPixel needs a readable texture; the pixel is read again below for the
                // intensity value.
                if (item.RenderedTexture2D.GetPixel(x, y).grayscale > .5f)
                {
                    points.Add(new ParticlesFromFontEmitterLocator.ParticlePoint
                    {
                        Intensity = item.RenderedTexture2D.GetPixel(x, y).grayscale,
                        position = new Vector2(x, y)
                    });
                }
            }
        }

        return points.OrderByDescending(x => x.Intensity);

    }

    //adds the number of particles required
    private void CreateParticles(ParticleSystem system, int particlesToEmit, IOrderedEnumerable<ParticlesFromFontEmitterLocator.ParticlePoint> points, RenderTextToTextureItem item)
    {
        // Particles are emitted first and then read back so their positions can be overwritten;
        // the buffer size sets how many are read and written.
        ParticleSystem.Particle[] parts = new ParticleSystem.Particle[particlesToEmit];
        system.Emit(new ParticleSystem.EmitParams(), parts.Length);
        system.GetParticles(parts);

        for (int i = 0; i < particlesToEmit; i++)
        {
            // ElementAt on the ordered enumerable re-evaluates the sort from the start each time,
            // so cost grows with the square of the particle count.
            parts[i].position = ScaleTextureToPosition(points.ElementAt(i).position, item.RenderedTextureArea);
        }

        system.SetParticles(parts, parts.Length);
        system.Play();
    }

    //this takes a vector and a rect, it then sets the vector to a position relative to the rect provided in world space for unity
    //for example, you get a vector with x:64,y:128 off the rect (when you send the rect this function will have x:64,y:128: within it)
    //then it will return a world space vector which is scaled based on the rect, the scale value, . 
    //and the camera we are using in the scene (which has an aspect ratio)
    //this should allow for a unity particle system to be placed relative to an ortho camera space render.

    private Vector3 ScaleTextureToPosition(Vector2 vector, Rect textureRect)
    {
        // Example: a 256x128 rect with Scale 16 gives aspect 2, scaleWidth 0.125 and scaleHeight
        // 0.125, so pixel (192,64) maps to (8,0) relative to the rect centre.
        float aspectRatio = (textureRect.width / textureRect.height);

        float scaleWidth = (Scale / textureRect.width) * aspectRatio;
        float scaleHeight = (Scale / textureRect.height);

        return new Vector3
        {
            x = (vector.x * scaleWidth) - (textureRect.center.x * scaleWidth),
            y = (vector.y * scaleHeight) - (textureRect.center.y * scaleHeight)
        };
    }
}
