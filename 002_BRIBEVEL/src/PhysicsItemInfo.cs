/*
 * Holds one item's per-level physics values as immutable floats. The JSON constructor defaults
 * every missing key to 1, which makes that field neutral under PhysicsAggregator's multiplication.
 * A character's values act as base amounts, and other items' values act as multipliers.
 */
using UnityEngine;
using SimpleJson;
using CustomExtensions;

public class PhysicsItemInfo {

  private float _powerServe;     public float PowerServe    { get { return _powerServe; } }
  private float _powerBackhand;  public float PowerBackhand { get { return _powerBackhand; } }
  private float _powerForehand;  public float PowerForehand { get { return _powerForehand; } }
  private float _powerVolley;    public float PowerVolley  { get { return _powerVolley; } }

  private float _accuracyServe;     public float AccuracyServe    { get { return _accuracyServe; } }
  private float _accuracyBackhand;  public float AccuracyBackhand { get { return _accuracyBackhand; } }
  private float _accuracyForehand;  public float AccuracyForehand { get { return _accuracyForehand; } }
  private float _accuracyVolley;    public float AccuracyVolley   { get { return _accuracyVolley; } }

  private float _speed;   public float Speed   { get { return _speed; } }
  private float _stamina; public float Stamina { get { return _stamina; } }

  private float _responseTime;     public float ResponseTime  { get { return _responseTime; } }
  private float _maxRecoverTime;   public float MaxRecoverTime  { get { return _maxRecoverTime; } }
  private float _minRecoverTime;   public float MinRecoverTime  { get { return _minRecoverTime; } }
  /// <summary>
  /// The JSON keys "fronthandPower" and "fronthandAccuracy" feed the forehand fields. Every key is
  /// optional, so an empty object gives all ones.
  /// </summary>
  public PhysicsItemInfo(JsonObject physicsInfoJson) : this(
    physicsInfoJson.GetWithDefault<float>("servePower", 1),
    physicsInfoJson.GetWithDefault<float>("backhandPower", 1),
    physicsInfoJson.GetWithDefault<float>("fronthandPower", 1),
    physicsInfoJson.GetWithDefault<float>("volleyPower", 1),
    physicsInfoJson.GetWithDefault<float>("serveAccuracy", 1),
    physicsInfoJson.GetWithDefault<float>("backhandAccuracy", 1),
    physicsInfoJson.GetWithDefault<float>("fronthandAccuracy", 1),
    physicsInfoJson.GetWithDefault<float>("volleyAccuracy", 1),
    physicsInfoJson.GetWithDefault<float>("speed", 1),
    physicsInfoJson.GetWithDefault<float>("stamina", 1),
    physicsInfoJson.GetWithDefault<float>("responseTime", 1),
    physicsInfoJson.GetWithDefault<float>("maxRecoverTime", 1),
    physicsInfoJson.GetWithDefault<float>("minRecoverTime", 1)
    )
  {
    
  }
  /// <summary>
  /// Callers pass arguments positionally. Swapping the order of speed and stamina, or of the two
  /// recover times, would silently exchange those values.
  /// </summary>
  public PhysicsItemInfo(float powerServe, float powerBackhand, float powerForehand, float powerVolley, float accuracyServe, float accuracyBackhand, float accuracyForehand, float accuracyVolley, float speed, float stamina
    , float responseTime, float maxRecoverTime, float minRecoverTime)
  {
    _powerServe = powerServe;
    _powerBackhand = powerBackhand;
    _powerForehand = powerForehand;
    _powerVolley = powerVolley;
    _speed = speed;

    _accuracyServe = accuracyServe;
    _accuracyBackhand = accuracyBackhand;
    _accuracyForehand = accuracyForehand;
    _accuracyVolley = accuracyVolley;

    _stamina = stamina;

    _responseTime = responseTime;
    _maxRecoverTime = maxRecoverTime;
    _minRecoverTime = minRecoverTime;
  }
}
