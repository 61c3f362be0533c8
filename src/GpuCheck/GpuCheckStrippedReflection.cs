#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Google.Play.Games.GpuCheck {

  /// <summary>Holder for reflection information generated from play/games/battlestar/shared/GpuCheck/Proto/gpu_check_stripped.proto</summary>
  public static partial class GpuCheckStrippedReflection {

    #region Descriptor
    /// <summary>
    /// Never null when read, since the static constructor runs before the first access.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain before any static member is used.
    /// </summary>
    static GpuCheckStrippedReflection() {
      // The fragments are joined and then decoded into the serialized descriptor bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CkRwbGF5L2dhbWVzL2JhdHRsZXN0YXIvc2hhcmVkL0dwdUNoZWNrL1Byb3Rv",
            "L2dwdV9jaGVja19zdHJpcHBlZC5wcm90bxIhZ29vZ2xlLnBsYXkuZ2FtZXMu",
            "Z3B1X2NoZWNrLnByb3RvGj5wbGF5L2dhbWVzL2JhdHRsZXN0YXIvc2hhcmVk",
            "L3YxL3Byb3RvL2dwdV9jaGVja19zdHJpcHBlZC5wcm90byLXAgoVR3B1Q2hl",
            "Y2tNZXNzYWdlUmVzdWx0Ei8KBXZhbHVlGAEgASgLMh4uaHBlLnNoYXJlZC52",
            "MS5HcHVDaGVja01lc3NhZ2VIABJTCgdmYWlsdXJlGAIgASgLMkAuZ29vZ2xl",
            "LnBsYXkuZ2FtZXMuZ3B1X2NoZWNrLnByb3RvLkdwdUNoZWNrTWVzc2FnZVJl",
            "c3VsdC5GYWlsdXJlSAAarQEKB0ZhaWx1cmUSVwoGcmVhc29uGAEgASgOMkcu",
            "Z29vZ2xlLnBsYXkuZ2FtZXMuZ3B1X2NoZWNrLnByb3RvLkdwdUNoZWNrTWVz",
            "c2FnZVJlc3VsdC5GYWlsdXJlLlJlYXNvbiJJCgZSZWFzb24SCwoHVU5LTk9X",
            "ThAAEhcKE01FU1NBR0VfUEFSU0VfRVJST1IQARIZChVOQU1FRF9QSVBFX1JF",
            "QURfRVJST1IQAkIICgZyZXN1bHRCHaoCGkdvb2dsZS5QbGF5LkdhbWVzLkdw",
            "dUNoZWNrYghlZGl0aW9uc3DoBw=="));
      // Reading the dependency's Descriptor forces that type to initialize first. The type info
      // maps GpuCheckMessageResult with fields Value and Failure in the Result oneof, and Failure
      // with field Reason and its enum type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Play.Games.Shared.V1.GpuCheckStrippedReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.GpuCheck.GpuCheckMessageResult), global::Google.Play.Games.GpuCheck.GpuCheckMessageResult.Parser, new[]{ "Value", "Failure" }, new[]{ "Result" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.GpuCheck.GpuCheckMessageResult.Types.Failure), global::Google.Play.Games.GpuCheck.GpuCheckMessageResult.Types.Failure.Parser, new[]{ "Reason" }, null, new[]{ typeof(global::Google.Play.Games.GpuCheck.GpuCheckMessageResult.Types.Failure.Types.Reason) }, null, null)})
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
