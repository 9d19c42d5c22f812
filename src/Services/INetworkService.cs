/*
 * Sends byte messages to an IP address and port, and passes received datagrams to a callback.
 */
using System;

namespace WindowsFormsApp1.Services
{
    public interface INetworkService
    {
        void Send(byte[] message, string ipAddress, int port);

        void BeginReceive(Action<byte[], string> onDatagram);
    }
}
