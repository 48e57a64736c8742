/*
 * Integer result codes for RPC outcomes; NetworkMgr stores TIMEOUT under "errType" in the response
 * it builds when a request expires.
 */
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using Mars.Core;
using Mars.Common;



namespace NetLib
{
    public class ErrType  {
        public const int SUCCESS = 0;
        public const int TIMEOUT = 1;
        public const int NETWORK_EXCEPTION = 2;
        public const int COMMON_ERR = 3;
        public const int COMMAND_HAS_DONE_SUCC = 4;
        public const int COMMAND_HAS_DONE_COMMON_ERR = 5;
        public const int COMMAND_DROP_COMMAND = 7;
    }
}
