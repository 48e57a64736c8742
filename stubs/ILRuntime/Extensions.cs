// Stands in for ILRuntime.CLR.Utils.Extensions: the type checks the generated bindings call.
using System;
using System.Reflection;
using ILRuntime.Runtime.Intepreter;

namespace ILRuntime.CLR.Utils
{
    public static partial class Extensions
    {
        /// <summary>Turns a stack value into the parameter type: a script object into its CLR object, an int into an enum, bool or char.</summary>
        public static object CheckCLRTypes(this Type pt, object obj)
        {
            if (obj == null)
                return null;
            var il = obj as ILTypeInstance;
            if (il != null && !pt.IsInstanceOfType(il))
                return il.CLRInstance;
            if (pt.IsEnum)
                return Enum.ToObject(pt, obj);
            if (pt.IsPrimitive && obj.GetType() != pt)
                return pt == typeof(bool) ? (object)((int)obj != 0) : Convert.ChangeType(obj, pt);
            return obj;
        }

        /// <summary>Whether the generic method, closed over genericArguments, returns returnType and takes exactly parameters.</summary>
        public static bool MatchGenericParameters(this MethodInfo m, Type[] genericArguments, Type returnType, params Type[] parameters)
        {
            if (m.GetGenericArguments().Length != genericArguments.Length || m.GetParameters().Length != parameters.Length)
                return false;
            MethodInfo closed;
            try
            {
                closed = m.MakeGenericMethod(genericArguments);
            }
            catch (ArgumentException)
            {
                return false;
            }
            if (closed.ReturnType != returnType)
                return false;
            var ps = closed.GetParameters();
            for (int i = 0; i < ps.Length; i++)
                if (ps[i].ParameterType != parameters[i])
                    return false;
            return true;
        }
    }
}
