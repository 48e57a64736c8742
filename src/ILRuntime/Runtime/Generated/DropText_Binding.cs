/*
 * Register only prepares reflection binding flags and resolves the DropText type. It registers no
 * field accessors or method redirections with the app domain, so none of DropText's members are
 * bound here.
 */
using System;
using System.Reflection;
using ILRuntime.Runtime.Enviorment;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class DropText_Binding
    {
        static CLRRedirectionDelegate createArtNumerRedirection;
        public DropText_Binding()
        {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            MethodBase method;
            Type[] args;
            Type type = typeof(DropText);
        }
    }
}
