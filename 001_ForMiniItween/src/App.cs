/// <summary>
/// The qualified name App.onApplicationLaunched (TALVENOPetBoxController) reaches the start hub's
/// static members through this subclass.
/// </summary>
public static class App
{
    public class onApplicationLaunched : global::onApplicationLaunched
    {
    }
}
