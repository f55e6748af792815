using System;
using System.Collections.Generic;
using System.Reflection;

namespace MetroDCA.Tests
{
    /// <summary>
    /// A stand-in for an interface of the app: each named member answers with the given function
    /// (getters are "get_Name"); every other member returns its type's default.
    /// </summary>
    public class Fake : DispatchProxy
    {
        private Dictionary<string, Func<object[], object>> _answers;

        public static T Of<T>(params (string member, Func<object[], object> answer)[] answers)
        {
            T fake = Create<T, Fake>();
            Fake proxy = (Fake)(object)fake;
            proxy._answers = new Dictionary<string, Func<object[], object>>();
            foreach (var (member, answer) in answers)
            {
                proxy._answers[member] = answer;
            }
            return fake;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Func<object[], object> answer;
            if (_answers.TryGetValue(targetMethod.Name, out answer))
            {
                return answer(args);
            }
            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void)
                ? Activator.CreateInstance(targetMethod.ReturnType)
                : null;
        }
    }
}
