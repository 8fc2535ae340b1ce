// Stand-in for the Unity engine's AOT namespace: the marker for native callbacks. Plain.
using System;

namespace AOT {
  [AttributeUsage(AttributeTargets.Method)]
  public class MonoPInvokeCallbackAttribute : Attribute {
    public MonoPInvokeCallbackAttribute(Type type) { }
  }
}
