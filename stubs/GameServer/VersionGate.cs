// Stand-in for the game's server: the client version gate (a client older than the server's minimum is told to update).
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // the game's ResponseErrorCode.CLIENT_VERSION_OLD
        public const int CLIENT_VERSION_OLD = 9010;
        // the game's ResponseErrorCode.SERVER_NEED_UPDATE
        public const int SERVER_NEED_UPDATE = 9011;

        /// <summary>
        /// The oldest client version answered (Program's --min-version); 0 answers every client. A
        /// request without a version counts as version 0.
        /// </summary>
        public int MinVersion;

        /// <summary>
        /// The oldest client version that may go on (Program's --update-version); 0 lets every client.
        /// </summary>
        public int UpdateVersion;

        /// <summary>
        /// A request from a client older than MinVersion is refused with CLIENT_VERSION_OLD, which
        /// the login screen shows as its update alert; any other goes on to Dispatch. The server list
        /// is open to every client: the refusal comes with the login, where a server is chosen (the
        /// game answers the alert by clearing the device's account and logging in again).
        /// </summary>
        private Reply VersionGate(Call call)
        {
            if (call.Version < UpdateVersion)
            {
                return NeedUpdate();
            }
            if (call.Version < MinVersion && call.Type != GET_PARTITION_SERVER)
            {
                return Error(CLIENT_VERSION_OLD);
            }
            return Dispatch(call);
        }

        /// <summary>
        /// SERVER_NEED_UPDATE, from the server list on, with the text and link of the update
        /// table's first row: the login screen shows the text, and its OK downloads the new app from
        /// the link.
        /// </summary>
        private Reply NeedUpdate()
        {
            JsonObject row = Tables.Updates.Count > 0 ? Tables.Updates[0] : null;
            UpdateReply reply = new UpdateReply();
            reply.status = Reply.ERROR;
            reply.errorCode = SERVER_NEED_UPDATE;
            reply.updateVersionStr = Tables.Str(row, "text");
            reply.updateVersionURL = Tables.Str(row, "url");
            return reply;
        }
    }
}
