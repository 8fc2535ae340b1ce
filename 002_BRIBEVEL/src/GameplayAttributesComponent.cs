/*
 * Exposes a character's GameplayAttributes through read-only properties. Every getter reads
 * CharacterAttributes, so each one throws a NullReferenceException if that field is null.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class GameplayAttributesComponent : IComponent
{
	/// <summary>
	/// The only stored state; every other member only reads from it.
	/// </summary>
	public GameplayAttributes CharacterAttributes;
	public float MaxShotSpeed { get { return CharacterAttributes.MaxShotSpeed; } }
	public float CharacterSpeed {  get { return CharacterAttributes.CharacterSpeed; } }
	public float ResponseTime {  get { return CharacterAttributes.ResponseTime; } }
	public float Reach { get { return CharacterAttributes.Reach; } }
	public float Height { get { return CharacterAttributes.Height; } }
	public bool LeftHanded {  get { return CharacterAttributes.LeftHanded; } }
	public GameplayAttributes.BallScoringCurves BallScoreCurves {  get { return CharacterAttributes.BallScoreCurves; } }
	public PhysicsAttributes.BallScoringAttributes BallScoreAttributes {  get { return CharacterAttributes.BallScoreAttributes; } }
}
