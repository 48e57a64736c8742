/*
 * Gives the interpreter a way to create byte arrays: Register adds a factory that returns a new
 * byte[s] for a requested length s.
 */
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
        /// Binds the byte[] factory.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(byte);
            // Only the array factory reaches the domain, and each array it creates starts
            // zero-filled, as any new byte[] does.
            app.RegisterCLRCreateArrayInstance(realClass, s => new byte[s]);
        }
    }
}
