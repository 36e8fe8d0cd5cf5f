// Small working replacements for the UnityScript runtime (Boo.Lang and UnityScript.Lang), which no registry serves,
// written for this project's decompiled scripts: only the calls that they make.
using System;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs) => lhs + rhs;

        public static void SetProperty(object target, string name, object value) => target.GetType().GetProperty(name).SetValue(target, value);

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (operatorName != "op_Addition")
            {
                throw new NotSupportedException(operatorName);
            }
            if (lhs is int a && rhs is int b)
            {
                return a + b;
            }
            return Convert.ToDouble(lhs) + Convert.ToDouble(rhs);
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, args);
        }
    }
}
