// Stand-in for the game's server: the client version gate (a client older than the server's minimum is told to update).
namespace GameServer
{
    public partial class Server
    {
        // the game's ResponseErrorCode.CLIENT_VERSION_OLD
        public const int CLIENT_VERSION_OLD = 9010;

        /// <summary>
        /// The oldest client version answered (Program's --min-version); 0 answers every client. A
        /// request without a version counts as version 0.
        /// </summary>
        public int MinVersion;

        /// <summary>
        /// A request from a client older than MinVersion is refused with CLIENT_VERSION_OLD, which
        /// the login screen shows as its update alert; any other goes on to Dispatch. The server list
        /// is open to every client: the refusal comes with the login, where a server is chosen (the
        /// game answers the alert by clearing the device's account and logging in again).
        /// </summary>
        private Reply VersionGate(Call call)
        {
            if (call.Version < MinVersion && call.Type != GET_PARTITION_SERVER)
            {
                return Error(CLIENT_VERSION_OLD);
            }
            return Dispatch(call);
        }
    }
}
