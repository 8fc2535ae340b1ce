// Stand-in for the Unity engine (UnityEngine): the Android Java bridge and quality settings.
// Plain: there is no Java machine here, so the bridge's objects are inert:
// a call does nothing and answers the type's default value (an inert object for a Java object).
using System;

namespace UnityEngine {
  public class AndroidJavaObject : IDisposable {
    public AndroidJavaObject(string className, params object[] args) {
      ClassName = className;
    }

    internal string ClassName { get; }

    public void Call(string methodName, params object[] args) {
    }

    public ReturnType Call<ReturnType>(string methodName, params object[] args) => Answer<ReturnType>();

    public void CallStatic(string methodName, params object[] args) {
      Dispatch(methodName, args);
    }

    public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Dispatch(methodName, args) is ReturnType r ? r : Answer<ReturnType>();

    // A Java class's stand-in, a static C# class of the same full name in stubs/, answers its calls.
    private object Dispatch(string methodName, object[] args) {
      var method = typeof(AndroidJavaObject).Assembly.GetType(ClassName)?.GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
      return method != null && method.GetParameters().Length == args.Length ? method.Invoke(null, args) : null;
    }

    // An android.util.DisplayMetrics gives the stand-in screen's density (Screen.dpi) as xdpi and ydpi.
    public FieldType Get<FieldType>(string fieldName) =>
      ClassName == "android.util.DisplayMetrics" && (fieldName == "xdpi" || fieldName == "ydpi") && Screen.dpi is FieldType dpi ? dpi : Answer<FieldType>();

    public FieldType GetStatic<FieldType>(string fieldName) => Answer<FieldType>();

    public void Dispose() {
    }

    private static T Answer<T>() {
      if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
      return default(T);
    }
  }

  public class AndroidJavaClass : AndroidJavaObject {
    public AndroidJavaClass(string className) : base(className) {
    }
  }

  public static class QualitySettings {
    public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
      _level = index;
    }

    private static int _level;
  }
}
