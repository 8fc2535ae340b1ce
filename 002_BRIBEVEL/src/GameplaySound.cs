/*
 * Lowers the ambient sound's pitch while the ball stays still but active, and snaps back to normal
 * pitch as soon as it moves or is hidden.
 */
using UnityEngine;

public partial class GameplaySound : MonoBehaviour
{
    private AudioSource source;

    private bool state;

    private float normalPitch = 1f;

    private float lowSlowMotionPitch = 0.4f;

    public GameObject ball;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
        state = false;
    }

    private int lastPositionEqualCount;

    private void Update()
    {
        AdjustAmbientSoundPitch(ball.transform.position, ball.activeSelf);
    }

    /// <summary>
    /// Counts consecutive frames in which an active ball has not moved; past five, pitch slides
    /// from 1 toward 0.4 over 30 frames, e.g. count 20 gives t 0.5 and pitch 0.7, and Lerp's clamp
    /// holds 0.4 from count 35 on.
    /// </summary>
    private void AdjustAmbientSoundPitch(Vector3 ballPosition, bool ballIsActive)
    {
        if (ballPosition == lastPosition && ballIsActive)
        {
            lastPositionEqualCount++;
            if (lastPositionEqualCount > 5)
            {
                source.pitch = Mathf.Lerp(normalPitch, lowSlowMotionPitch, (lastPositionEqualCount - 5f) / 30f);
            }
        }
        else
        {
            source.pitch = normalPitch;
            lastPositionEqualCount = 0;
        }
        lastPosition = ballPosition;
    }
}
