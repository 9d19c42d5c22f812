/*
 * Handles Art-Net UDP traffic with two clients: one bound with address reuse for receiving, and
 * one unbound, broadcast-enabled client for sending. Send fires a single datagram and discards any
 * error. BeginReceive arms one asynchronous receive whose callback delivers the datagram and the
 * sender's address text, then re-arms itself.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace WindowsFormsApp1.Services
{
    public class ArtNetNetworkService : INetworkService
    {
        private readonly UdpClient receiveClient;
        private readonly UdpClient sendClient;
        private readonly IPEndPoint localEndPoint;

        public ArtNetNetworkService(int port = 6454)
        {
            localEndPoint = new IPEndPoint(IPAddress.Any, port);
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.ExclusiveAddressUse = false;
            socket.Bind(localEndPoint);
            receiveClient = new UdpClient { Client = socket };
            // Not bound here, so the system picks an ephemeral local port on the first send, and
            // datagrams from this service don't come from the listening port.
            sendClient = new UdpClient();
            sendClient.EnableBroadcast = true;
        }

        public void Send(byte[] message, string ipAddress, int port)
        {
            try
            {
                var remote = new IPEndPoint(IPAddress.Parse(ipAddress), port);
                sendClient.Send(message, message.Length, remote);
            }
            catch
            {
			}
        }

        public void BeginReceive(Action<byte[], string> onDatagram)
        {
            try
            {
                receiveClient.BeginReceive(ar =>
                {
                    try
                    {
                        IPEndPoint remote = null;
                        var data = receiveClient.EndReceive(ar, ref remote);
                        // The callback runs on a pool thread, not the UI thread. The address
                        // string is null if no endpoint was filled in.
                        onDatagram?.Invoke(data, remote?.Address?.ToString());
                    }
                    catch
                    {
                       
                    }
                    finally
                    {
                        // Continue receiving
                        BeginReceive(onDatagram);
                    }
                }, null);
            }
            catch
            {
               
            }
        }
    }
}
