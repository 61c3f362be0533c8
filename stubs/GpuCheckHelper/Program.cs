// Stand-in for the native GPU check helper, which queries the machine's GPUs through Vulkan and DXGI
// and can't run here. It writes the GpuCheckMessages that it is given, one protobuf JSON message per
// line of the --messages file, to the inherited pipe handle named by --out-pipe-handle, each as one
// frame: a 4-byte big-endian length, then the message bytes.
using System;
using System.Buffers.Binary;
using System.IO;
using Google.Play.Games.Shared.V1;
using Google.Protobuf;
using Microsoft.Win32.SafeHandles;

namespace Google.Play.Games.GpuCheckHelper
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int handleIndex = Array.IndexOf(args, "--out-pipe-handle");
            int messagesIndex = Array.IndexOf(args, "--messages");
            if (handleIndex < 0 || handleIndex + 1 >= args.Length || messagesIndex < 0 || messagesIndex + 1 >= args.Length)
            {
                Console.Error.WriteLine("usage: gpu_check --messages FILE --out-pipe-handle HANDLE");
                return 2;
            }

            var handle = new SafeFileHandle(new IntPtr(long.Parse(args[handleIndex + 1])), ownsHandle: true);
            using var outPipe = new FileStream(handle, FileAccess.Write, 1);
            foreach (string line in File.ReadLines(args[messagesIndex + 1]))
            {
                GpuCheckMessage message;
                try
                {
                    message = JsonParser.Default.Parse<GpuCheckMessage>(line);
                }
                catch (Exception ex) when (ex is InvalidProtocolBufferException or InvalidJsonException)
                {
                    Console.Error.WriteLine($"Skipping a line that is not a GpuCheckMessage: {ex.Message}");
                    continue;
                }

                byte[] frame = new byte[sizeof(int) + message.CalculateSize()];
                BinaryPrimitives.WriteInt32BigEndian(frame, frame.Length - sizeof(int));
                message.WriteTo(frame.AsSpan(sizeof(int)));
                outPipe.Write(frame);
                outPipe.Flush();
                Console.WriteLine($"Sent a GPU check message of {frame.Length - sizeof(int)} bytes.");
            }

            return 0;
        }
    }
}
