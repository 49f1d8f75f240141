// Stand-in for the game's server: the table from request type to the handler marked [Handles] for it, so that each
// feature's handlers sit in a file of their own.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GameServer
{
    [AttributeUsage(AttributeTargets.Method)]
    public class HandlesAttribute : Attribute
    {
        public readonly int[] Types;

        public HandlesAttribute(params int[] types)
        {
            Types = types;
        }
    }

    public partial class Server
    {
        // request type -> a handler method of Server taking (Call, Player) and returning a Reply
        private static readonly Dictionary<int, MethodInfo> Routes = FindRoutes();

        private static Dictionary<int, MethodInfo> FindRoutes()
        {
            Dictionary<int, MethodInfo> routes = new Dictionary<int, MethodInfo>();
            foreach (MethodInfo method in typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                HandlesAttribute handles = method.GetCustomAttribute<HandlesAttribute>();
                if (handles != null)
                {
                    foreach (int type in handles.Types)
                    {
                        routes.Add(type, method);
                    }
                }
            }
            return routes;
        }

        private Reply Routed(Call call, Player player)
        {
            MethodInfo handler;
            if (!Routes.TryGetValue(call.Type, out handler))
            {
                return Error(UNKNOWN_REQUEST);
            }
            try
            {
                return (Reply)handler.Invoke(this, new object[] { call, player });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
