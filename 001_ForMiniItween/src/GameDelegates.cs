/// <summary>
/// Declares callback signatures for HTTP responses, socket messages with a header, user input,
/// parameterless tasks, asset loads and float progress.
/// </summary>
public delegate void NotifyHttpResponseDelegate(Response response);

public delegate void NotifySocketDelegate(SFS.Proto.MsgHead head, object obj);

public delegate void NotifyUserInputDelegate(BaseEvent pa);

public delegate void Task();

public delegate void loadCompleteTask(AssetData data);

public delegate void reportDownloadProgress(float progress);
