// Stand-in for the game's server: the HTTP endpoint, the request envelope and the dispatch by request type.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Listens on http://127.0.0.1:port/. Each request is one POST whose body is
    /// {"type": RequestType value, "act": act code, "uid": player id or -1, "version": client version,
    /// "param": {…}}; the reply is one JSON object (Reply). Requests are handled one at a time, in arrival order.
    /// </summary>
    public partial class Server
    {
        // errorCode values of the stand-in's own error replies
        public const int UNKNOWN_REQUEST = 9001;
        public const int UNKNOWN_PLAYER = 9002;
        public const int ALREADY_REGISTERED = 9003;
        public const int BAD_PARAMETER = 9004;

        // RequestType values and act codes the server reads (the game's GameEnums.RequestType)
        public const int LOGIN = 5;
        public const int REGISTER_NEW_ACCOUNT = 7;
        public const int GET_REWARD_LIST = 52;
        public const int GETTASKREWARD = 84;
        public const int GETMAINTASKREWARD = 86;
        public const int LOGINREQUEST = 166;
        public const int REGISTER = 168;
        public const int GUEST_LOGIN = 169;
        // the acts TalvenoNetController reserves for these replies
        public const int ACT_REWARD_LIST = 118;
        public const int ACT_TASK_REWARD = 126;
        public const int ACT_MAIN_TASK_REWARD = 129;

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

        private readonly HttpListener listener = new HttpListener();
        private readonly object stateLock = new object();
        private Thread loop;

        public readonly int Port;
        public readonly Tables Tables;
        public readonly GameState State = new GameState();

        public Server(int port, Tables tables)
        {
            Port = port;
            Tables = tables;
            listener.Prefixes.Add(Url);
            SeedNotices();
            SeedBulletins();
        }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Run);
            loop.IsBackground = true;
            loop.Name = "GameServer";
            loop.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        private void Run()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                Serve(context);
            }
        }

        private void Serve(HttpListenerContext context)
        {
            if (context.Request.Url.AbsolutePath.StartsWith("/" + CDN_FOLDER + "/", StringComparison.Ordinal))
            {
                ServeCdn(context);
                return;
            }
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string reply;
            int code = 200;
            try
            {
                reply = Handle(body);
            }
            catch (JsonException e)
            {
                code = 400;
                reply = "{\"error\":" + JsonSerializer.Serialize(e.Message) + "}";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        /// <summary>
        /// One request body in, one reply body out.
        /// </summary>
        public string Handle(string body)
        {
            JsonObject envelope = JsonNode.Parse(body) as JsonObject;
            if (envelope == null)
            {
                throw new JsonException("the request is not a JSON object");
            }
            Call call = new Call();
            call.Type = Tables.Int(envelope, "type", -1);
            call.Act = Tables.Int(envelope, "act", call.Type);
            call.Uid = Tables.Int(envelope, "uid", -1);
            call.Version = Tables.Int(envelope, "version", 0);
            call.Param = envelope["param"] as JsonObject ?? new JsonObject();
            call.Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Reply reply;
            lock (stateLock)
            {
                reply = VersionGate(call);
                if (reply.status == Reply.OK)
                {
                    FollowTasks(call);
                }
            }
            if (reply.act == 0)
            {
                reply.act = ReplyAct(call);
            }
            return JsonSerializer.Serialize(reply, reply.GetType(), JsonOptions);
        }

        /// <summary>
        /// The act a reply carries: the request's, except LOGIN (answered with LOGIN, which the
        /// splash screen waits for) and the replies TalvenoNetController keeps acts for.
        /// </summary>
        public static int ReplyAct(Call call)
        {
            switch (call.Type)
            {
                case LOGIN: return LOGIN;
                case GET_REWARD_LIST: return ACT_REWARD_LIST;
                case GETTASKREWARD: return ACT_TASK_REWARD;
                case GETMAINTASKREWARD: return ACT_MAIN_TASK_REWARD;
                default: return call.Act;
            }
        }

        public static Reply Ok(object data)
        {
            Reply reply = new Reply();
            reply.status = Reply.OK;
            reply.data = data;
            return reply;
        }

        public static Reply Error(int code)
        {
            Reply reply = new Reply();
            reply.status = Reply.ERROR;
            reply.errorCode = code;
            return reply;
        }

        /// <summary>
        /// The player a request is for: the param's ur_id when it has one, else the envelope's uid.
        /// </summary>
        private Player Caller(Call call)
        {
            int id = Tables.Int(call.Param, "ur_id", call.Uid);
            return State.ById(id);
        }
    }

    public class Call
    {
        public int Type;
        public int Act;
        public int Uid;
        public int Version;
        public JsonObject Param;
        public long Now;
    }
}
