/*
 * Builds interface doubles with the .NET RealProxy. Every call on the transparent proxy arrives in
 * Invoke, which logs the method name and arguments and then returns the answer registered for that
 * name. Without an answer, it returns the return type's default. Answers are keyed by name alone,
 * so overloads of one method share an answer, and the typed subclass only adds casts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Enterprise.Tests
{
    /// <summary>
    /// Test double for an interface: answers the methods given by name, default values elsewhere,
    /// and records the calls.
    /// </summary>
    internal class Fake : RealProxy
    {
        /// <summary>
        /// Keyed by method name only, and registering the same name again replaces the earlier
        /// answer.
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();

        public Fake(Type type) : base(type) { }

        /// <summary>
        /// Every call in order, including calls that had no answer.
        /// </summary>
        public List<Tuple<string, object[]>> Calls { get; } = new List<Tuple<string, object[]>>();

        public Fake On(string method, Func<object[], object> answer)
        {
            // Returns this so several On calls can be chained before reading Object.
            answers[method] = answer;
            return this;
        }

        /// <summary>
        /// Calls on the returned proxy are routed to Invoke.
        /// </summary>
        public object Object => GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // Logs the call before answering, so calls whose answer throws are still logged.
            Calls.Add(Tuple.Create(call.MethodName, call.Args));
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            // Without an answer, value types get a new instance (int gives 0, bool gives false),
            // and reference types and void get null.
            object result = answers.TryGetValue(call.MethodName, out var answer) ? answer(call.Args)
                : returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
            // The null out-argument array with a count of 0 means nothing is passed back through
            // out parameters.
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// The same double, typed: <c>new Fake&lt;IRepository&gt;().On("Get", …).Object</c>.
    /// </summary>
    internal class Fake<T> : Fake where T : class
    {
        public Fake() : base(typeof(T)) { }

        /// <summary>
        /// Hides the base On so that chained calls keep the Fake&lt;T&gt; type.
        /// </summary>
        public new Fake<T> On(string method, Func<object[], object> answer)
        {
            base.On(method, answer);
            return this;
        }

        /// <summary>
        /// The proxy is built for typeof(T), so this cast matches it.
        /// </summary>
        public new T Object => (T)base.Object;
    }
}
