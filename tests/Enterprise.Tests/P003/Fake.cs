using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Enterprise.Tests.P003
{
    /// <summary>
    /// Test double for an interface: answers the methods given by name, default values elsewhere.
    /// </summary>
    internal class Fake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();

        public Fake() : base(typeof(T)) { }

        public Fake<T> On(string method, Func<object[], object> answer)
        {
            answers[method] = answer;
            return this;
        }

        public T Object => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
            object result = answers.TryGetValue(call.MethodName, out var answer) ? answer(call.Args)
                : returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
