/*
 * Drives one character's matchmaking shot: a camera rendering into a texture, a Cinemachine dolly
 * on one of two smooth paths, a timeline, and then a delayed burst of animation calls on the
 * character. Play and PlayReversed differ only in the path handed to the dolly. Awake must run
 * before the setters and Play, because they use the dolly and composer it caches.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;

public class CharacterMatchmakingCinematicController : MonoBehaviour
{
    [SerializeField]
    private Camera camera;
    [SerializeField]
    private CharacterVisual character;
    [SerializeField]
    private Transform anchorTransform;
    [SerializeField]
    private PlayableDirector timeline;
    [SerializeField]
    private CinemachineVirtualCamera virtualCamera;
    [SerializeField]
    private CinemachineSmoothPath track;
    [SerializeField]
    private CinemachineSmoothPath trackFlipped;

    private CinemachineTrackedDolly trackedDolly;
    private CinemachineComposer composer;

    private void Awake()
    {
        trackedDolly = virtualCamera.GetCinemachineComponent<CinemachineTrackedDolly>();
        composer = virtualCamera.GetCinemachineComponent<CinemachineComposer>();
    }

    public void SetRenderTexture(RenderTexture texture)
    {
        camera.targetTexture = texture;
    }

    public void SetScreenPosition(Vector3 screenPosition)
    {
        composer.m_ScreenX = screenPosition.x;
        composer.m_ScreenY = screenPosition.y;
    }

    public void SetCharacter(CharacterVisual character)
    {
        this.character = character;

        anchorTransform.position = this.character.transform.position;
        // Only the anchor moves, and it takes the inverse of the character's rotation, not the
        // rotation itself; the character stays where it is.
        anchorTransform.rotation = Quaternion.Inverse(this.character.transform.rotation);
    }

    public void Play()
    {
        Play(track);
    }

    public void PlayReversed()
    {
        Play(trackFlipped);
    }

    private void Play(CinemachineSmoothPath track)
    {
        trackedDolly.m_Path = track;
        // Rewinding to 0 makes every Play start the timeline from its beginning, even if an
        // earlier run is still going.
        timeline.time = 0;
        timeline.Play();

        StartCoroutine(FinishPrepare());
    }

    private IEnumerator FinishPrepare()
    {
        // The character calls come 0.2 s after the timeline starts; each Play starts its own
        // coroutine.
        yield return new WaitForSeconds(0.2f);
        character.SetPrepare(true);
        character.SetOptimal(true);
        character.SetSwing(true);
        character.TriggerStrong();
        character.TriggerForehandGroundStroke();
        // Prepare stays true for one frame only, then is cleared.
        yield return null;

        character.SetPrepare(false);
    }
}
