/*
 * Shows one ground target: a renderer tinted by its point value and a text label with the points.
 * SetupWithParameters places and stretches the target, then rescales the label so it is neither
 * distorted nor oversized. LightUp and LightDown change the alpha right away and start a DOTween
 * sequence that calls LightBack after 0.8 seconds to restore the stored colour.
 */
using UnityEngine;
using DG.Tweening;


public partial class GroundTargetVisual : MonoBehaviour, IGroundTarget
{
    [SerializeField] private Renderer _renderer = null;
    [SerializeField] private TextMesh _textPoints = null;

    /// <summary>
    /// A reused property block, so SetTargetColor sets this renderer's "_Color" without touching
    /// the shared material.
    /// </summary>
    private MaterialPropertyBlock _propBlock = null;
    private int _points = 0;
    private Color _color = new Color();

    private void Awake()
    {
        _propBlock = new MaterialPropertyBlock();
        _originalMainScale = transform.localScale;
    }

    public Vector3 GetLocalScale()
    {
        return transform.localScale;
    }

    public void SetupWithParameters(GroundTargetParameters parameters)
    {
        transform.position = parameters.Position;
        transform.localScale = new Vector3(parameters.Scale.x, 1f, parameters.Scale.y);

        // The label is counter-scaled against the target's aspect. For a Scale of (2, 4), y is
        // greater, so the label's y scale is multiplied by 0.5. Each call scales from the label's
        // current scale.
        if (parameters.Scale.y > parameters.Scale.x)
        {
            _textPoints.transform.localScale = new Vector3(_textPoints.transform.localScale.x, 
                                                           _textPoints.transform.localScale.y * (parameters.Scale.x / parameters.Scale.y), 
                                                           _textPoints.transform.localScale.z);
        }
        else
        {
            _textPoints.transform.localScale = new Vector3(_textPoints.transform.localScale.x * (parameters.Scale.y / parameters.Scale.x), 
                                                           _textPoints.transform.localScale.y, 
                                                           _textPoints.transform.localScale.z);
        }

        // Example: an original scale of (1, 1, 1) and a Scale of (3, 4) give min(3, 4) = 3, so the
        // label is divided by 2.7. Targets no larger than the original keep the label as it is.
        float scale = Mathf.Min(parameters.Scale.x / _originalMainScale.x, parameters.Scale.y / _originalMainScale.z);
        if (scale > 1f)
        {
            _textPoints.transform.localScale = new Vector3(_textPoints.transform.localScale.x / (scale * 0.9f), 
                                                           _textPoints.transform.localScale.y / (scale * 0.9f), 
                                                           _textPoints.transform.localScale.z);
        }
        SetPoints(parameters.Points);
    }

    public void LightUp()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.PrependInterval(0.8f);
        sequence.AppendCallback(LightBack); 
        // The full alpha shows at once; the sequence built above brings back _color after 0.8
        // seconds.
        SetTargetColor(new Color(_color.r, _color.g, _color.b, 1f));
    }

    private void LightBack()
    {        
        SetTargetColor(_color);
        // Renderer.material gives this renderer its own material instance the first time it is
        // accessed.
        _textPoints.GetComponent<MeshRenderer>().material.color = Color.white;
    }

    public void LightDown()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.PrependInterval(0.8f);
        sequence.AppendCallback(LightBack);
        SetTargetColor(new Color(_color.r, _color.g, _color.b, 0.3f));
        _textPoints.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, 0.3f);
    }

    private void SetPoints(int points)
    {
        _points = points;
        // A value of zero shows an empty label, but the colour is still looked up for zero.
        _textPoints.text = (points == 0) ? string.Empty : points.ToString();

        _color = PracticeUtil.GetColorWithPoints(_points);
        SetTargetColor(_color);
    }

    private void SetTargetColor(Color color)
    {
        _renderer.GetPropertyBlock(_propBlock);
        _propBlock.SetColor("_Color", color);
        _renderer.SetPropertyBlock(_propBlock);
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public int GetPoints()
    {
        return _points;
    }
}
