// Part of a stand-in for an Art-Net node with RDM fixtures, used for runs and tests in place of
// real hardware. Runs the node until the process is killed.
using System;
using System.Threading;

namespace ArtNetNode
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.2";
            var node = new Node(address);
            node.Start();
            Console.WriteLine($"ArtNetNode stand-in listening on {address}:{node.Port} with {node.Fixtures.Count} fixtures");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
