/*
 * Holds court bounce settings: a fixed horizontal restitution, a vertical restitution that falls
 * as impact speed rises, and terminal velocity and recovery-time values that can be both read and
 * written.
 */
using UnityEngine;

[CreateAssetMenu]
public partial class CourtTerrainProperties : ScriptableObject
{
    [SerializeField]
    private float _horizontalRestitution = 0.7f;

    [SerializeField]
    private float _aVerticalRestitutionCoefficient = 0.13f;

    [SerializeField]
    private float _bVerticalRestitutionCoefficient = 0.5f;

    [SerializeField]
    private float _recoverTimeMultiplier;

    public Vector3 TerminalVelocity {
        get { return _terminalVelocity; }
        set { _terminalVelocity = value; }
    }

    public float RecoverTimeMultiplier {
        get { return _recoverTimeMultiplier; }
        set { _recoverTimeMultiplier = value; }
    }

    /// <summary>
    /// Vertical restitution is 1 - a·|v|^b. With the default a=0.13 and b=0.5, a hit at 4 gives 1 -
    /// 0.13·2 = 0.74. A hit at 100 gives -0.3, which the clamp below raises to 0.05.
    /// </summary>
    public Vector3 GetRestitution(float yVelBeforeContact)
    {
        // if yVelBeforeContact is < 0, it is made positive
        if (yVelBeforeContact < 0)
            yVelBeforeContact *= -1f;
        
        var verticalRestitution = 1 - _aVerticalRestitutionCoefficient * Mathf.Pow(yVelBeforeContact, _bVerticalRestitutionCoefficient);

        // The clamp keeps the vertical value within [0.05, 0.95], so a bounce neither keeps all
        // its vertical speed nor loses it entirely.
        if (verticalRestitution > 0.95f)
            verticalRestitution = 0.95f;
        if (verticalRestitution < 0.05f)
            verticalRestitution = 0.05f;
        
        return new Vector3(_horizontalRestitution, verticalRestitution, _horizontalRestitution);
    }
}
