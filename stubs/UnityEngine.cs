// Stand-in for the few UnityEngine members that the simulation uses.
namespace UnityEngine {
  using System;
  using System.Text.Json;

  public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

  public sealed class HideInInspectorAttribute : Attribute { }

  /// <summary>JSON through System.Text.Json, public fields included.</summary>
  public static class JsonUtility {
    internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

    public static string ToJson(object obj) {
      return JsonSerializer.Serialize(obj, obj.GetType(), Options);
    }

    public static T FromJson<T>(string json) {
      return JsonSerializer.Deserialize<T>(json, Options);
    }
  }
}

namespace UnityEngine.Scripting {
  using System;

  public sealed class PreserveAttribute : Attribute { }
}
