/*
 * Builds a GpuCheckMessageResult holding one GPU entry and sends it through protobuf serialization
 * and parsing. It checks three things: the parsed copy equals the original, an explicitly set
 * empty DriverInfo is still reported as present, and each message type belongs to the expected
 * file descriptor. Two classes share the name GpuCheckStrippedReflection, one reached through the
 * enclosing GpuCheck namespace and one named through Shared.V1.
 */
using Google.Play.Games.Shared.V1;
using Google.Protobuf;
using Xunit;
using static Google.Play.Games.Shared.V1.GpuCheckMessage.Types;

namespace Google.Play.Games.GpuCheck.Tests
{
    public class SchemaTest
    {
        [Fact]
        public void GpuCheckMessageResultRoundTripsWithTheCheckedInDescriptors()
        {
            var result = new GpuCheckMessageResult
            {
                Value = new GpuCheckMessage
                {
                    Result = new GpuCheckResult
                    {
                        GpuProperties =
                        {
                            new GpuProperties
                            {
                                // HighPart of -1 checks that a negative value survives the round
                                // trip.
                                Luid = new GpuProperties.Types.Luid { LowPart = 7, HighPart = -1 },
                                VulkanDeviceProperties = new GpuProperties.Types.VulkanDeviceProperties
                                {
                                    DeviceName = "GPU",
                                    DeviceType = GpuProperties.Types.VulkanDeviceProperties.Types.VulkanPhysicalDeviceType.DiscreteGpu,
                                    DriverInfo = "",
                                },
                                BlockListed = new GpuProperties.Types.DriverBlockListReason { ErrorCode = 3 },
                            },
                        },
                    },
                },
            };

            // ToByteArray gives the wire form, and the generated parser reads it back into a new
            // instance.
            var parsed = GpuCheckMessageResult.Parser.ParseFrom(result.ToByteArray());

            // Generated protobuf Equals compares field by field, so any value lost in transit
            // fails this check.
            Assert.Equal(result, parsed);
            // Presence is kept for an empty string that was set explicitly, not only for non-empty
            // values.
            Assert.True(parsed.Value.Result.GpuProperties[0].VulkanDeviceProperties.HasDriverInfo);
            // The unqualified name is found in the enclosing GpuCheck namespace before the using
            // directives are searched, so this is the GpuCheck descriptor.
            Assert.Same(GpuCheckStrippedReflection.Descriptor, GpuCheckMessageResult.Descriptor.File);
            Assert.Same(Shared.V1.GpuCheckStrippedReflection.Descriptor, GpuCheckMessage.Descriptor.File);
        }
    }
}
