// Stand-in for the GameAnalytics Unity SDK's GA class (GA.API.Business.NewEvent); nothing is sent, each event writes a Debug line.
using UnityEngine;

public class GA
{
    public static readonly GA_API API = new GA_API();

    public class GA_API
    {
        public readonly GA_Business Business = new GA_Business();
    }

    public class GA_Business
    {
        public void NewEvent(string eventName, string currency, int amount)
        {
            Debug.Log("GA business event " + eventName + ", " + amount + " " + currency);
        }
    }
}
