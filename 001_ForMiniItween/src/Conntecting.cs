using UnityEngine;

/// <summary>
/// The "connecting" overlay shown while a request is on its way; one at a time. A second ShowView
/// keeps the message on screen unless bChangeMessageContent is set, which lets the next ShowView
/// replace it.
/// </summary>
public static class Conntecting
{
    //usual message: "connecting"
    private const int DEFAULT_MESSAGE = 2036;

    public static bool bChangeMessageContent;

    private static GameObject view;
    private static string message;

    public static void ShowView()
    {
        show(DEFAULT_MESSAGE);
    }

    public static void ShowView(ConnectTitleType title)
    {
        show(DEFAULT_MESSAGE);
    }

    public static void ShowView(int messageId)
    {
        show(messageId);
    }

    public static void HiddenView()
    {
        if (view != null)
        {
            Object.Destroy(view);
            view = null;
        }
        message = null;
    }

    private static void show(int messageId)
    {
        if (view == null)
        {
            view = new GameObject("Conntecting");
        }
        if (message == null || bChangeMessageContent)
        {
            message = StringsController.GetString(messageId);
            Debug.Log("connecting: " + message);
        }
        bChangeMessageContent = false;
    }
}
