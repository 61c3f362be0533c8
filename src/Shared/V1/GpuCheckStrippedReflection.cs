/*
 * Builds and exposes the reflection descriptor for a set of nested protobuf messages about GPU
 * checks. The static constructor decodes a base64 block into serialized descriptor bytes. It then
 * pairs those bytes with a tree of CLR type records, which bind each message to its generated
 * class, its parser and its property names. After that, the Descriptor property returns the same
 * object on every read; the type holds no other state and needs no call order from its users.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Google.Play.Games.Shared.V1 {

  /// <summary>
  /// A static-only holder whose whole state is the one descriptor field. It needs no instance and
  /// no setup beyond its static constructor.
  /// </summary>
  public static class GpuCheckStrippedReflection {
    /// <summary>
    /// Assigned only by the static constructor below. Nothing in this type writes it afterwards, so
    /// every read sees the same descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>File descriptor for play/games/battlestar/shared/v1/proto/gpu_check_stripped.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Any read of this static member makes the runtime run the static constructor first, so the
      // field is already filled when it is returned. The first read pays for decoding and
      // building; later reads just return the stored object.
      get { return descriptor; }
    }

    /// <summary>
    /// The runtime runs this at most once per application domain and blocks other threads until it
    /// finishes. If decoding or building throws here, the type stays broken, and every later access
    /// fails with a TypeInitializationException that wraps the original error.
    /// </summary>
    static GpuCheckStrippedReflection() {
      // The literal pieces join into one base64 text, which Convert.FromBase64String turns into
      // the serialized descriptor bytes; malformed text throws FormatException. The text must be
      // kept exactly as it is, because the type tree below must match the messages, fields and
      // oneofs it describes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "Cj5wbGF5L2dhbWVzL2JhdHRsZXN0YXIvc2hhcmVkL3YxL3Byb3RvL2dwdV9j" +
              "aGVja19zdHJpcHBlZC5wcm90bxINaHBlLnNoYXJlZC52MSLYDgoPR3B1Q2hl" +
              "Y2tNZXNzYWdlEj8KBnJlc3VsdBgBIAEoCzItLmhwZS5zaGFyZWQudjEuR3B1" +
              "Q2hlY2tNZXNzYWdlLkdwdUNoZWNrUmVzdWx0SAAahQwKDUdwdVByb3BlcnRp" +
              "ZXMSPwoEbHVpZBgBIAEoCzIxLmhwZS5zaGFyZWQudjEuR3B1Q2hlY2tNZXNz" +
              "YWdlLkdwdVByb3BlcnRpZXMuTHVpZBJlChh2dWxrYW5fZGV2aWNlX3Byb3Bl" +
              "cnRpZXMYAiABKAsyQy5ocGUuc2hhcmVkLnYxLkdwdUNoZWNrTWVzc2FnZS5H" +
              "cHVQcm9wZXJ0aWVzLlZ1bGthbkRldmljZVByb3BlcnRpZXMSYwoXZHhnaV9h" +
              "ZGFwdGVyX3Byb3BlcnRpZXMYAyABKAsyQi5ocGUuc2hhcmVkLnYxLkdwdUNo" +
              "ZWNrTWVzc2FnZS5HcHVQcm9wZXJ0aWVzLkR4Z2lBZGFwdGVyUHJvcGVydGll" +
              "cxJYCgxibG9ja19saXN0ZWQYBCABKAsyQi5ocGUuc2hhcmVkLnYxLkdwdUNo" +
              "ZWNrTWVzc2FnZS5HcHVQcm9wZXJ0aWVzLkRyaXZlckJsb2NrTGlzdFJlYXNv" +
              "bhorCgRMdWlkEhAKCGxvd19wYXJ0GAEgASgHEhEKCWhpZ2hfcGFydBgCIAEo" +
              "DxqOBgoWVnVsa2FuRGV2aWNlUHJvcGVydGllcxJ4ChJwaHlzaWNhbF9kZXZp" +
              "Y2VfaWQYASABKAsyXC5ocGUuc2hhcmVkLnYxLkdwdUNoZWNrTWVzc2FnZS5H" +
              "cHVQcm9wZXJ0aWVzLlZ1bGthbkRldmljZVByb3BlcnRpZXMuVnVsa2FuRGV2" +
              "aWNlSWRQcm9wZXJ0aWVzEhEKCXZlbmRvcl9pZBgCIAEoDRIRCglkZXZpY2Vf" +
              "aWQYAyABKA0ScQoLZGV2aWNlX3R5cGUYBCABKA4yXC5ocGUuc2hhcmVkLnYx" +
              "LkdwdUNoZWNrTWVzc2FnZS5HcHVQcm9wZXJ0aWVzLlZ1bGthbkRldmljZVBy" +
              "b3BlcnRpZXMuVnVsa2FuUGh5c2ljYWxEZXZpY2VUeXBlEhMKC2RldmljZV9u" +
              "YW1lGAUgASgJEh0KFWd1ZXN0X2FuZ2xlX3N1cHBvcnRlZBgGIAEoCBItCiV2" +
              "a19leHRfc2hhZGVyX2F0b21pY19mbG9hdDJfc3VwcG9ydGVkGAcgASgIEhgK" +
              "C2RyaXZlcl9pbmZvGAggASgJSACIAQESJAocdGltZWxpbmVfc2VtYXBob3Jl" +
              "X3N1cHBvcnRlZBgJIAEoCBIWCg5kcml2ZXJfdmVyc2lvbhgKIAEoDRInCh9p" +
              "bnRlbF9uZXh1c19jb21wcmVzc2lvbl9lbmFibGVkGAsgASgIGoUBChhWdWxr" +
              "YW5EZXZpY2VJZFByb3BlcnRpZXMSEwoLZGV2aWNlX3V1aWQYASABKAwSEwoL" +
              "ZHJpdmVyX3V1aWQYAiABKAwSPwoEbHVpZBgDIAEoCzIxLmhwZS5zaGFyZWQu" +
              "djEuR3B1Q2hlY2tNZXNzYWdlLkdwdVByb3BlcnRpZXMuTHVpZCJlChhWdWxr" +
              "YW5QaHlzaWNhbERldmljZVR5cGUSCQoFT1RIRVIQABISCg5JTlRFR1JBVEVE" +
              "X0dQVRABEhAKDERJU0NSRVRFX0dQVRACEg8KC1ZJUlRVQUxfR1BVEAMSBwoD" +
              "Q1BVEARCDgoMX2RyaXZlcl9pbmZvGooCChVEeGdpQWRhcHRlclByb3BlcnRp" +
              "ZXMSPwoEbHVpZBgBIAEoCzIxLmhwZS5zaGFyZWQudjEuR3B1Q2hlY2tNZXNz" +
              "YWdlLkdwdVByb3BlcnRpZXMuTHVpZBJhCgd2ZXJzaW9uGAIgASgLMlAuaHBl" +
              "LnNoYXJlZC52MS5HcHVDaGVja01lc3NhZ2UuR3B1UHJvcGVydGllcy5EeGdp" +
              "QWRhcHRlclByb3BlcnRpZXMuRHJpdmVyVmVyc2lvbhpNCg1Ecml2ZXJWZXJz" +
              "aW9uEg8KB3Byb2R1Y3QYASABKA0SDQoFbWFqb3IYAiABKA0SDQoFbWlub3IY" +
              "AyABKA0SDQoFYnVpbGQYBCABKA0aQgoVRHJpdmVyQmxvY2tMaXN0UmVhc29u" +
              "EhIKCmVycm9yX2NvZGUYASABKAUSFQoNZXJyb3JfbWVzc2FnZRgCIAEoCRrz" +
              "AQoOR3B1Q2hlY2tSZXN1bHQSRAoOZ3B1X3Byb3BlcnRpZXMYASADKAsyLC5o" +
              "cGUuc2hhcmVkLnYxLkdwdUNoZWNrTWVzc2FnZS5HcHVQcm9wZXJ0aWVzEl8K" +
              "GWdmeHN0cmVhbV9iZXN0X3Z1bGthbl9ncHUYAiABKAsyPC5ocGUuc2hhcmVk" +
              "LnYxLkdwdUNoZWNrTWVzc2FnZS5HcHVDaGVja1Jlc3VsdC5WdWxrYW5EZXZp" +
              "Y2VJZBo6Cg5WdWxrYW5EZXZpY2VJZBITCgtkZXZpY2VfdXVpZBgBIAEoDBIT" +
              "Cgtkcml2ZXJfdXVpZBgCIAEoDEIGCgRib2R5Qh6qAhtHb29nbGUuUGxheS5H" +
              "YW1lcy5TaGFyZWQuVjFiBnByb3RvMw==");
      // The empty array means this descriptor depends on no other files. The outer nulls mean no
      // top-level enums or extensions. The nested records mirror message nesting, and each name
      // array maps onto the descriptor's fields by position: in GpuProperties the first field
      // binds to Luid and the fourth to BlockListed. A reordered or missing name would tie a field
      // to the wrong accessor. GpuCheckMessage lists Result inside the oneof Body.
      // VulkanDeviceProperties passes VulkanPhysicalDeviceType as its one enum and lists
      // DriverInfo again as a oneof name, which gives that field its own presence tracking apart
      // from the others.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Parser, new[]{ "Result" }, new[]{ "Body" }, null, null, new pbr::GeneratedClrTypeInfo[] {
              new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Parser, new[]{ "Luid", "VulkanDeviceProperties", "DxgiAdapterProperties", "BlockListed" }, null, null, null, new pbr::GeneratedClrTypeInfo[] {
                new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.Luid), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.Luid.Parser, new[]{ "LowPart", "HighPart" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.VulkanDeviceProperties), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.VulkanDeviceProperties.Parser, new[]{ "PhysicalDeviceId", "VendorId", "DeviceId", "DeviceType", "DeviceName", "GuestAngleSupported", "VkExtShaderAtomicFloat2Supported", "DriverInfo", "TimelineSemaphoreSupported", "DriverVersion", "IntelNexusCompressionEnabled" }, new[]{ "DriverInfo" }, new[]{typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.VulkanDeviceProperties.Types.VulkanPhysicalDeviceType) }, null, new pbr::GeneratedClrTypeInfo[] {
                  new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.VulkanDeviceProperties.Types.VulkanDeviceIdProperties), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.VulkanDeviceProperties.Types.VulkanDeviceIdProperties.Parser, new[]{ "DeviceUuid", "DriverUuid", "Luid" }, null, null, null, null)
                }),
                new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.DxgiAdapterProperties), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.DxgiAdapterProperties.Parser, new[]{ "Luid", "Version" }, null, null, null, new pbr::GeneratedClrTypeInfo[] {
                  new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.DxgiAdapterProperties.Types.DriverVersion), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.DxgiAdapterProperties.Types.DriverVersion.Parser, new[]{ "Product", "Major", "Minor", "Build" }, null, null, null, null)
                }),
                new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.DriverBlockListReason), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuProperties.Types.DriverBlockListReason.Parser, new[]{ "ErrorCode", "ErrorMessage" }, null, null, null, null)
              }),
              new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuCheckResult), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuCheckResult.Parser, new[]{ "GpuProperties", "GfxstreamBestVulkanGpu" }, null, null, null, new pbr::GeneratedClrTypeInfo[] {
                new pbr::GeneratedClrTypeInfo(typeof(global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuCheckResult.Types.VulkanDeviceId), global::Google.Play.Games.Shared.V1.GpuCheckMessage.Types.GpuCheckResult.Types.VulkanDeviceId.Parser, new[]{ "DeviceUuid", "DriverUuid" }, null, null, null, null)
              })
            })
          }));
    }
  }
}

#endregion Designer generated code
