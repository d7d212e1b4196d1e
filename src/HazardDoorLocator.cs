/*
 * Holds references to the door's parts, sounds, particles and animator. HazardDoorController reads
 * it from the same object.
 */
using UnityEngine;

public class HazardDoorLocator : MonoBehaviour
{
    public GameObject FrontDoor;
    public GameObject BackDoor;
    public AudioSource DoorOpenAudioSource;
    public AudioSource DoorCloseAudioSource;
    public ParticleSystem ParticleSystem;
    public Animator Animator;
    // Use this for initialization
    void Start()
    {
        
    }
}
