/*
 * Field marker attribute; Conditional on UNITY_EDITOR keeps its uses only in editor builds.
 */
using UnityEngine;
using System;
using System.Diagnostics;

#region Attribute
[Conditional("UNITY_EDITOR")]
[AttributeUsage(AttributeTargets.Field)]
public class UniqueIdGenerateAttribute : System.Attribute {
  public UniqueIdGenerateAttribute() {
  }
}
#endregion
