// Game class DateHelper (missing from the first commit; written from its callers).
public class DateHelper
{
}
