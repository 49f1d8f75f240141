using System.Net.Sockets;

/// <summary>
/// The socket engine of the old real-time PVP: one TCP connection that frames from SockReqFactory
/// are written to. Nothing in the game opens one (NetworkEngine.sockEngine stays null).
/// </summary>
public class SockThread
{
    private TcpClient client;

    public SockThread(string host, int port)
    {
        client = new TcpClient(host, port);
    }

    /// <summary>
    /// Writes the frame; with flush the stream is flushed at once.
    /// </summary>
    public void Send(byte[] frame, bool flush)
    {
        NetworkStream stream = client.GetStream();
        stream.Write(frame, 0, frame.Length);
        if (flush)
        {
            stream.Flush();
        }
    }
}
