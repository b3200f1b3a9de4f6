/*
 * Builds a transparent proxy for T that forwards each method call to the wrapped instance. Calls
 * run on a message pump thread owned by the proxy, and the caller blocks until the call returns.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Selravik.Neon.Client.Core.Logger;

namespace Selravik.Neon.Client.Core.Threading
{
    public class MessagePumpProxy<T> : RealProxy
    {
        private readonly T _instance;
        private readonly MessagePumpDispatcher _messagePumpDispatcher;

        private MessagePumpProxy(T instance, ILogger logger) :
            base(typeof (T)) 
        {
            _instance = instance;
            _messagePumpDispatcher = new MessagePumpDispatcher(logger);
        }

        public static T Create(T instance, ILogger logger)
        {
            // RealProxy can build a transparent proxy only when T is an interface or a
            // MarshalByRefObject type.
            return (T) new MessagePumpProxy<T>(instance, logger).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage methodCall = (IMethodCallMessage) msg;
            MethodInfo method = (MethodInfo) methodCall.MethodBase;
 
            return _messagePumpDispatcher
                .DispatchAsync(() =>
                {
                    try
                    {
                        // Only in-arguments are passed; no out or ref values are copied back.
                        return new ReturnMessage(method.Invoke(_instance, methodCall.InArgs), null, 0,
                            methodCall.LogicalCallContext, methodCall);
                    }
                    catch (Exception ex)
                    {
                        // Reflection wraps the target's exception, so the inner one is returned to
                        // keep the exception type the caller would see without the proxy.
                        if (ex is TargetInvocationException && ex.InnerException != null)
                        {
                            return new ReturnMessage(ex.InnerException, (IMethodCallMessage) msg);
                        }

                        return new ReturnMessage(ex, (IMethodCallMessage) msg);
                    }
                }).GetAwaiter().GetResult();
        }
    }
}
