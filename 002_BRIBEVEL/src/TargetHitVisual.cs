/*
 * Shows floating hit feedback texts. Each Play method places the object, fills and colors its text
 * meshes and makes their materials opaque white. The object then rises to world height 2 over one
 * second while the chosen meshes fade toward alpha 0.7, and it hides itself when the rise ends.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Target hit visual behaviour.
/// </summary>
public class TargetHitVisual : MonoBehaviour
{
    [SerializeField]
    TextMesh _textPoints;
    [SerializeField]
    TextMesh _textMultiplier;
    [SerializeField]
    TextMesh _textShotSpeed;
    [SerializeField]
    MeshRenderer _meshPoints;
    [SerializeField]
    MeshRenderer _meshMultiplier;
    [SerializeField]
    MeshRenderer _meshShotSpeed;

    public void PlayStrokeSpeedTextOnly(Vector3 position, string message, Color messageColor)
    {
        transform.position = position;
        ZeroChildrenLocalPosition();

        _textShotSpeed.text = message;
        _meshShotSpeed.material.color = Color.white;
        _textShotSpeed.color = messageColor;

        _textPoints.gameObject.SetActive(false);
        _textMultiplier.gameObject.SetActive(false);

        AnimateVerticalWorldPosition();
        AnimateMeshShotSpeedMaterial();
    }

    public void PlayHitAnimationScoreOnly(Vector3 position, string points)
    {
        transform.position = position;
        ZeroChildrenLocalPosition();

        _textPoints.text = points;
        _textMultiplier.gameObject.SetActive(false);
        _textShotSpeed.gameObject.SetActive(false);
        _meshPoints.material.color = Color.white;

        AnimateVerticalWorldPosition();
        AnimateMeshPointsMaterial();
    }

    public void PlayHitAnimation(Vector3 position, int pointsBase, int multiplier, string message, Color messageColor)
    {
        // Unlike the single-text methods, child offsets are left as they are and no text is
        // hidden.
        transform.position = position;
        _textPoints.text = pointsBase.ToString();
        // For a multiplier of 3 the text reads "x3".
        _textMultiplier.text = "x" + multiplier;
        _textShotSpeed.text = message;

        _meshPoints.material.color = Color.white;
        _meshMultiplier.material.color = Color.white;
        _meshShotSpeed.material.color = Color.white;

        _textMultiplier.color = messageColor;
        _textShotSpeed.color = messageColor;

        AnimateVerticalWorldPosition();
        AnimateMeshPointsMaterial();
        AnimateMeshMultiplierMaterial();
        AnimateMeshShotSpeedMaterial();
    }

    private void AnimateVerticalWorldPosition()
    {
        gameObject.SetActive(true);

        var sequence = DOTween.Sequence();
        // DOMoveY targets an absolute world y of 2, not a rise of 2 from the start position.
        sequence.Append(transform.DOMoveY(2f, 1f));
        sequence.onComplete = () =>
        {
            gameObject.SetActive(false);
        };
    }

    private void AnimateMeshPointsMaterial()
    {
        // Reading material gives this renderer its own material instance, so the fade does not
        // touch other renderers sharing it.
        _meshPoints.material.DOFade(0.7f, 1f);
    }

    private void AnimateMeshMultiplierMaterial()
    {
        _meshMultiplier.material.DOFade(0.7f, 1f);
    }

    private void AnimateMeshShotSpeedMaterial()
    {
        _meshShotSpeed.material.DOFade(0.7f, 1f);
    }

    /// <summary>
    /// Only direct children move; each goes back to its parent's origin.
    /// </summary>
    private void ZeroChildrenLocalPosition()
    {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).localPosition = Vector3.zero;
    }
}
