using System;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class System_Byte_Binding
    {
        public System_Byte_Binding()
        {
        }

        /// <summary>
        /// Binds byte.Parse(string, NumberStyles) and the byte[] factory. The Parse_0 body is
        /// defined in another part of this partial class.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(byte);
            types = new System.Type[] { typeof(System.String), typeof(System.Globalization.NumberStyles) };
            methodBase = realClass.GetMethod("Parse", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, Parse_0);
            app.RegisterCLRCreateArrayInstance(realClass, s => new byte[s]);
        }
    }
}
