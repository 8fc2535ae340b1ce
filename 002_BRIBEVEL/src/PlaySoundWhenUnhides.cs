/*
 * Plays the attached AudioSource every time the object becomes enabled; Awake runs before the
 * first OnEnable, so source is already set.
 */
using UnityEngine;

public class PlaySoundWhenUnhides : MonoBehaviour
{
    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        source.Play();
    }
}
