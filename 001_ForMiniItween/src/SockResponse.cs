using System.Text;
using JsonFx.Json;

/// <summary>
/// Reads one socket frame in SockReqFactory's layout into its head and body (the JSON body as
/// JsonReader returns it untyped: objects as dictionaries, arrays as object[]).
/// </summary>
public class SockResponse
{
    private static SockResponse _response;

    public static SockResponse getInstance()
    {
        if (_response == null)
        {
            _response = new SockResponse();
        }
        return _response;
    }

    public void analyze(byte[] frame, out SFS.Proto.MsgHead head, out object body)
    {
        head = new SFS.Proto.MsgHead();
        head.opcode = SockReqFactory.readInt(frame, 4);
        head.errcode = SockReqFactory.readInt(frame, 8);
        int length = SockReqFactory.readInt(frame, 0) - (SockReqFactory.HEAD_LENGTH - 4);
        body = null;
        if (length > 0)
        {
            body = JsonReader.Deserialize(Encoding.UTF8.GetString(frame, SockReqFactory.HEAD_LENGTH, length));
        }
    }
}
