
/// <summary>
/// Wraps a network failure message as an ERROR Response with code -1, with room for a request to
/// retry.
/// </summary>
public class ExceptionResponse:Response {
		public const int NETWORK_ERROR=-1;
		public string exception;
		public Request retryRequest;
		public ExceptionResponse (string excep)
		{
				exception=excep;
				status=ERROR;
				errorCode=NETWORK_ERROR;
		}

		public void setAction (int action)
		{
				act=action;
		}
}
