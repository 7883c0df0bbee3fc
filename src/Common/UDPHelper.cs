/*
 * Declares a static helper class with one empty, parameterless method.
 */
using System.Net.Sockets;

namespace ZaldeVia.Common
{
    public static class UDPHelper
    {
        public static void Mliticast()
        {
        }
    }
}
