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
            // These flags are passed to every lookup below, so a member is found only if it
            // matches them.
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            MethodBase method;
            Type[] args;
            Type type = typeof(DropText);
            // The types must match the parameter list of CreateArtNumer exactly and in order, or
            // GetMethod finds no overload to redirect.
            args = new Type[]{typeof(System.Int64), typeof(UnityEngine.Vector3), typeof(System.Int32), typeof(UnityEngine.Color), typeof(System.Boolean), typeof(UnityEngine.Transform), typeof(UnityEngine.Canvas)};
            method = type.GetMethod("CreateArtNumer", flag, null, args, null);
            // Script calls to this method then run CreateArtNumer_0 directly instead of going
            // through reflection.
            app.RegisterCLRMethodRedirection(method, CreateArtNumer_0);
        }
    }
}
