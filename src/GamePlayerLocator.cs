/*
 * Holds references to a player prefab's parts (texts, action bar, audio, particles, torso and
 * body) so other scripts reach them directly. Start derives RemainingPanelTransform from
 * RemainingPanel, and ActionBase resizes it each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayerLocator : MonoBehaviour
{
    public GameObject RemainingPanel;
    public RectTransform RemainingPanelTransform;
    public ParticlesFromFontEmitterController ParticlesFromFontEmitter;
    public ParticleSystem[] Particles;

    public Text TextName;
    public Text TextPosition;
    public Text TextScore;
    public Text TextAction;

    public GamePlayerMessage PlayerMessage;

    public SpriteRenderer BackgroundSprite;

    public AudioSource[] HurtAudioSources;
    public AudioSource DeathAudioSource;

    public GameObject Torso;
    public GameObject Body;
    public Rigidbody2D TorsoRigidBody;

    // Use this for initialization
    public void Start()
    {
        RemainingPanelTransform = RemainingPanel.GetComponent<RectTransform>();
    }
}
