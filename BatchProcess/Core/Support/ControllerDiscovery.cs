/*
 * Finds controllers over UDP. Discover sends a one-byte request to port 6025 at the given address,
 * then keeps reading replies until a receive fails or times out. From each well-formed reply it
 * collects the location strings the reply carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BatchProcess.Core.Support
{
    class ControllerDiscovery
    {
        /// <summary>
        /// Wraps a fixed 4096-byte array, and the loop creates a fresh one for each reply.
        /// </summary>
        class MessageBuffer
        {
            public byte[] Buffer { get { return mBuffer; } }

            readonly byte[] mBuffer = new byte[4096];
        }

        /// <summary>
        /// Sends one request to the given address (the broadcast address reaches the whole
        /// network) and gathers controller locations from every reply until none arrives within
        /// the 1500 ms receive timeout. Returns an empty array if nobody answers.
        /// </summary>
        public static string[] Discover(string address)
        {
            var response = new List<string>();

            // The 1500 ms receive timeout is what ends the loop once replies stop.
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)
            {
                EnableBroadcast = true,
                ReceiveBufferSize = 16384,
                ReceiveTimeout = 1500
            };

            // The request is the single byte 2.
            socket.SendTo(new byte[] { 2 }, new IPEndPoint(IPAddress.Parse(address), 6025));
            while (true)
            {
                var message = new MessageBuffer();
                var endpoint = (EndPoint)new IPEndPoint(IPAddress.Any, 0);

                int recv = 0;

                // Any exception here, including the timeout, ends the gathering rather than
                // failing the call.
                try
                {
                    recv = socket.ReceiveFrom(message.Buffer, 0, message.Buffer.Length, SocketFlags.None, ref endpoint);
                }
                catch
                {
                    break;
                }

                // A reply must hold more than the 3 header bytes: one type byte and a 16-bit
                // length.
                if (recv > 3)
                {
                    // The type must be 5 and the length, read by BitConverter in machine byte
                    // order, must equal the payload size; for example, 13 bytes received requires
                    // a length of 10.
                    if (message.Buffer[0] == 5 && BitConverter.ToInt16(message.Buffer, 1) == recv - 3)
                    {
                        var locs = Encoding.UTF8.GetString(message.Buffer, 3, recv - 3);

                        // Locations are separated by ";;" with empty entries dropped, so "a;;;;b"
                        // yields a and b.
                        foreach (var loc in locs.Split(new[] {";;"}, StringSplitOptions.RemoveEmptyEntries))
                            response.Add(loc);
                    }
                }
            }

            socket.Close();

            return response.ToArray();
        }
    }
}
