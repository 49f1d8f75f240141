// Game class AssistantController (missing from the first commit; written from its callers).
public class AssistantController
{
}
