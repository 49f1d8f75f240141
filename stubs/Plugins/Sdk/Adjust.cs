// Stand-in for the Adjust Unity SDK (com.adjust.sdk: Adjust, AdjustConfig, AdjustEvent); nothing is sent, each call writes a Debug line. The enums are the game's own com/adjust/sdk/AdjustEnums.cs.
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustConfig
    {
        public readonly string appToken;
        public readonly AdjustEnvironment environment;
        public AdjustLogLevel logLevel = AdjustLogLevel.Info;
        public bool startAutomatically;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            this.logLevel = logLevel;
        }

        public void setStartAutomatically(bool startAutomatically)
        {
            this.startAutomatically = startAutomatically;
        }
    }

    public class AdjustEvent
    {
        public readonly string eventToken;
        public double? revenue;
        public string currency;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            this.revenue = amount;
            this.currency = currency;
        }
    }

    public class Adjust
    {
        public static void start(AdjustConfig adjustConfig)
        {
            // A null config throws here, while the Adjust SDK checks for a missing config, logs it
            // and returns.
            Debug.Log("Adjust start: app " + adjustConfig.appToken + ", " + adjustConfig.environment);
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            // A null event throws here, while the Adjust SDK checks for a missing event, logs it
            // and returns.
            if (adjustEvent.revenue.HasValue)
            {
                Debug.Log("Adjust event " + adjustEvent.eventToken + ", revenue " + adjustEvent.revenue.Value + " " + adjustEvent.currency);
            }
            else
            {
                Debug.Log("Adjust event " + adjustEvent.eventToken);
            }
        }
    }
}
