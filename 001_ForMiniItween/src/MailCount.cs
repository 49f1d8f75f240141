

/// <summary>
/// Holds four int counters as a plain data class.
/// </summary>
public class MailCount
{
	public int					fnm;
	public int					apnm;
	public int					snm;
	public int					fmsgnm;
}
