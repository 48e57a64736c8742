using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class System_Array_Binding
    {
        public System_Array_Binding()
        {
        }

        /// <summary>
        /// Binds Array.GetLength(int) and the IndexOf&lt;int&gt;(int[], int) instantiation.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.Array);
            types = new System.Type[] { typeof(System.Int32) };
            methodBase = realClass.GetMethod("GetLength", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, GetLength_0);
            Dictionary<string, List<MethodInfo>> dictGenericMethods = new Dictionary<string, List<MethodInfo>>();
            List<MethodInfo> l = null;

            foreach (var i in realClass.GetMethods())
            {
                if (i.IsGenericMethodDefinition)
                {
                    if (!dictGenericMethods.TryGetValue(i.Name, out l))
                    {
                        l = new List<MethodInfo>();
                        dictGenericMethods[i.Name] = l;
                    }

                    l.Add(i);
                }
            }

            types = new System.Type[] { typeof(System.Int32) };

            List<MethodInfo> arr;
            // IndexOf has generic and non-generic overloads. This lookup keeps only generic
            // definitions, then picks the overload taking (T[], T) that returns int, with T = int.
            if (dictGenericMethods.TryGetValue("IndexOf", out arr))
            {
                foreach (var j in arr)
                {
                    if (j.MatchGenericParameters(types, typeof(System.Int32), new Type[] { typeof(System.Int32[]), typeof(System.Int32) }))
                    {
                        methodBase = j.MakeGenericMethod(types);
                        app.RegisterCLRMethodRedirection(methodBase, IndexOf_1);
                        break;
                    }
                }
            }
        }
    }
}
