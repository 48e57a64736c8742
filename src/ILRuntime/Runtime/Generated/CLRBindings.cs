using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
#if DEBUG && (UNITY_EDITOR || UNITY_WIN || UNITY_IOS || UNITY_ANDROID || UNITY_STANDALONE_OSX)
using AutoList = System.Collections.Generic.List<object>;
#else
using AutoList = ILRuntime.Other.UncheckedList<object>;
#endif
namespace ILRuntime.Runtime.Generated
{
    unsafe class CLRBindings
    {
        internal static ILRuntime.Runtime.Enviorment.ValueTypeBinder<UnityEngine.Vector3> s_UnityEngine_Vector3_Binding_Binder;
        internal static ILRuntime.Runtime.Enviorment.ValueTypeBinder<UnityEngine.Quaternion> s_UnityEngine_Quaternion_Binding_Binder;


        /// <summary>
        /// Initialize the CLR binding, please invoke this AFTER CLR Redirection registration
        /// </summary>
        public static void Initialize(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            UIPointerDown_Binding.Register(app);
            ItweenUtils_Binding.Register(app);
            DrowPolygon_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_Int32_Color32_Binding.Register(app);
            UIPage_Binding.Register(app);
            System_Action_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_Int32_Dbase_Binding.Register(app);
            System_Action_3_ILTypeInstance_ILTypeInstance_ILTypeInstance_Binding.Register(app);
            System_Collections_Generic_IList_1_Int32_Binding.Register(app);
            System_Array_Binding.Register(app);
            System_Action_4_ILTypeInstance_ILTypeInstance_ILTypeInstance_Dbase_Binding.Register(app);
            System_Collections_Generic_IList_1_ILTypeInstance_Binding.Register(app);
            System_Char_Binding.Register(app);
            UnityEngine_AndroidJavaClass_Binding.Register(app);
            UnityEngine_AndroidJavaObject_Binding.Register(app);
            UnityBehaviour_Binding.Register(app);
            System_Byte_Binding.Register(app);
            System_Activator_Binding.Register(app);
            ComponentExtensions_Binding.Register(app);
            UIPages_Binding.Register(app);
            DropText_Binding.Register(app);
            EventPointerListener_Binding.Register(app);
            HedgehogTeam_EasyTouch_QuickPinch_Binding.Register(app);
            System_ArgumentException_Binding.Register(app);
            ExceptionShell_Binding.Register(app);
            HttpGetBytes_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_Int32_Action_2_ILTypeInstance_Dbase_Binding.Register(app);
            System_Boolean_Binding.Register(app);
            EventDragListener_Binding.Register(app);
            System_Action_2_PointerEventData_ILTypeInstance_Binding.Register(app);
            IapHelper_Binding.Register(app);
            ILRootBehaviour_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_Int32_Boolean_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_Int32_Array_List_1_Transform_Binding.Register(app);
            System_Collections_Generic_Dictionary_2_Int32_Array_List_1_Transform_Binding_Enumerator_Int32_Array_List_1_Transform_Binding.Register(app);
            cn_sharesdk_unity3d_ShareSDK_Binding.Register(app);
            cn_sharesdk_unity3d_WeChat_Binding.Register(app);
            GameMain_Binding.Register(app);
            Mars_Core_PacketReader_Binding.Register(app);
            HttpGetFile_Binding.Register(app);


            ILRuntime.CLR.TypeSystem.CLRType __clrType = null;
            __clrType = (ILRuntime.CLR.TypeSystem.CLRType)app.GetType(typeof(UnityEngine.Vector2));
            s_UnityEngine_Vector2_Binding_Binder = __clrType.ValueTypeBinder as ILRuntime.Runtime.Enviorment.ValueTypeBinder<UnityEngine.Vector2>;
            __clrType = (ILRuntime.CLR.TypeSystem.CLRType)app.GetType(typeof(UnityEngine.Vector3));
            s_UnityEngine_Vector3_Binding_Binder = __clrType.ValueTypeBinder as ILRuntime.Runtime.Enviorment.ValueTypeBinder<UnityEngine.Vector3>;
            __clrType = (ILRuntime.CLR.TypeSystem.CLRType)app.GetType(typeof(UnityEngine.Quaternion));
            s_UnityEngine_Quaternion_Binding_Binder = __clrType.ValueTypeBinder as ILRuntime.Runtime.Enviorment.ValueTypeBinder<UnityEngine.Quaternion>;
        }

        /// <summary>
        /// Release the CLR binding, please invoke this BEFORE ILRuntime Appdomain destroy
        /// </summary>
        public static void Shutdown(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            s_UnityEngine_Vector2_Binding_Binder = null;
            s_UnityEngine_Vector3_Binding_Binder = null;
            s_UnityEngine_Quaternion_Binding_Binder = null;
        }
        internal static ILRuntime.Runtime.Enviorment.ValueTypeBinder<UnityEngine.Vector2> s_UnityEngine_Vector2_Binding_Binder = null;
    }
}
