using UnityEngine;

using System.IO;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using JsonFx.Json;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Mono.Cecil.Pdb;
using Spine;
using ILRuntime.Runtime.Generated;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.Events;
using Mars.Core;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using cn.sharesdk.unity3d;
using UnityEngine.Video;

public partial class ILRootBehaviour : UnityBehaviour
{
    [HideInInspector]
    public string AssemblyPath = string.Empty;
    [HideInInspector]
    public string AssemblyPdbPath = string.Empty;
    [HideInInspector]
    public string ScriptName = string.Empty;
    [HideInInspector]
    public bool RunAsIL2CPP = true;
    [HideInInspector]
    public bool IsJit;

    public ILRuntime.Runtime.Enviorment.AppDomain appdomain;

    protected ILType ScriptRootType;
    protected ILRuntime.CLR.Method.IMethod ScriptRootUpdateMethod;
    protected object ScriptRoot;

    protected Assembly Assembly;


    protected virtual void Start()
    {
        GameMain.I.Init();

#if !UNITY_EDITOR
        // IOS全部IL2cpp
        if (Application.platform == RuntimePlatform.Android) 
        {
            if (Platform.IsOverseaVersion())
                RunAsIL2CPP = true;
            else
                RunAsIL2CPP = false;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            RunAsIL2CPP = true;
        else
            RunAsIL2CPP = true;
#else
        RunAsIL2CPP = true;
#endif

        if (string.IsNullOrEmpty(ScriptName))
        {
            string typeName = GetType().Name;
            ScriptName = typeName.Substring(0, typeName.Length - "Behaviour".Length);
        }

        JsonReader.RegisterDefaultObjectType<Dbase>();
        Localize.LoadLocalizeCfgs();
        Mars.Core.Network.Scheduler.I = new MainLooper.Schedulerex();
        LoadAssembly();
    }

    protected virtual void LoadAssembly()
    {
        Type t = Type.GetType(ScriptName);
        if (t != null)
        {

            Debug.Log("No dll need, run as fast mode");
            IsJit = true;
            t.GetConstructor(new Type[] { this.GetType() }).Invoke(new object[] { this }); ;
            Assembly = Assembly.GetExecutingAssembly();
            return;
        }
        if (!RunAsIL2CPP)
        {
            Debug.Log("Dll need, run as fast mode");
            IsJit = true;
            Assembly = Assembly.Load(GConfig.I.ReadMixedEncBytes(AssemblyPath));
            t = Assembly.GetType(ScriptName);
            t.GetConstructor(new Type[] { this.GetType() }).Invoke(new object[] { this });
        }
        else
        {
            Debug.Log("Dll need, run as common mode");
            IsJit = false;

            appdomain = new ILRuntime.Runtime.Enviorment.AppDomain();

            var stream = new MemoryStream(GConfig.I.ReadMixedEncBytes(AssemblyPath));
            byte[] pdbStream = null;

            if (pdbStream != null) appdomain.LoadAssembly(stream, new MemoryStream(pdbStream), new PdbReaderProvider());
            else appdomain.LoadAssembly(stream);

            InitializeILRuntime();
            OnHotFixLoaded();
            OnFixedAOT();
        }
    }

    public Type[] GetTypes()
    {
        if (Assembly != null)
        {
            return Assembly.GetTypes();
        }
        if (appdomain != null)
        {
            return appdomain.LoadedTypes.Values.Select(x => x.ReflectionType).ToArray();
        }
        return null;
    }

    protected void OnHotFixLoaded()
    {
        ScriptRoot = appdomain.Instantiate(ScriptName, new object[] { this });
        ScriptRootType = appdomain.LoadedTypes[ScriptName] as ILType;
        ScriptRootUpdateMethod = ScriptRootType.GetMethod("Update", 0);
    }

    protected void InitializeILRuntime()
    {
        appdomain.DelegateManager.RegisterMethodDelegate<VideoPlayer>();
        appdomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.EventHandler>((act) =>
        {
            return new VideoPlayer.EventHandler((source) =>
            {
                ((Action<VideoPlayer>)act)(source);
            });
        });

        appdomain.DelegateManager.RegisterMethodDelegate<VideoPlayer, double>();
        appdomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.TimeEventHandler>((act) =>
        {
            return new VideoPlayer.TimeEventHandler((source, seconds) =>
            {
                ((Action<VideoPlayer, double>)act)(source, seconds);
            });
        });

        appdomain.DelegateManager.RegisterMethodDelegate<VideoPlayer, long>();
        appdomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.FrameReadyEventHandler>((act) =>
        {
            return new VideoPlayer.FrameReadyEventHandler((source, seconds) =>
            {
                ((Action<VideoPlayer, long>)act)(source, seconds);
            });
        });

        appdomain.DelegateManager.RegisterMethodDelegate<VideoPlayer, string>();
        appdomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.ErrorEventHandler>((act) =>
        {
            return new VideoPlayer.ErrorEventHandler((source, seconds) =>
            {
                ((Action<VideoPlayer, string>)act)(source, seconds);
            });
        });
        appdomain.RegisterValueTypeBinder(typeof(Vector3), new Vector3Binder());
        appdomain.RegisterValueTypeBinder(typeof(Quaternion), new QuaternionBinder());
        appdomain.RegisterValueTypeBinder(typeof(Vector2), new Vector2Binder());


        appdomain.RegisterCrossBindingAdaptor(new CoroutineAdapter());
        appdomain.DelegateManager.RegisterMethodDelegate<string>();
        appdomain.DelegateManager.RegisterMethodDelegate<PointerEventData>();
        appdomain.DelegateManager.RegisterFunctionDelegate<long>();
        appdomain.DelegateManager.RegisterFunctionDelegate<int>();
        appdomain.DelegateManager.RegisterFunctionDelegate<bool>();
        appdomain.DelegateManager.RegisterFunctionDelegate<int, bool>();
        appdomain.DelegateManager.RegisterFunctionDelegate<string>();
        appdomain.DelegateManager.RegisterFunctionDelegate<float>();
        appdomain.DelegateManager.RegisterFunctionDelegate<object, string>();

        appdomain.DelegateManager.RegisterFunctionDelegate<GameObject>();
        appdomain.DelegateManager.RegisterMethodDelegate<GameObject, object>();
        appdomain.DelegateManager.RegisterMethodDelegate<GameObject>();
        appdomain.DelegateManager.RegisterMethodDelegate<GameObject, int>();
        appdomain.DelegateManager.RegisterMethodDelegate<GameObject, Dbase>();
        appdomain.DelegateManager.RegisterMethodDelegate<GameObject, ILTypeInstance>();
        appdomain.DelegateManager.RegisterMethodDelegate<LoopScrollRect, List<RectTransform>>();

        appdomain.DelegateManager.RegisterFunctionDelegate<object, int>();
        appdomain.DelegateManager.RegisterFunctionDelegate<Dbase, int>();
        appdomain.DelegateManager.RegisterFunctionDelegate<ILTypeInstance, int>();

        appdomain.DelegateManager.RegisterMethodDelegate<TrackEntry>();
        appdomain.DelegateManager.RegisterDelegateConvertor<Spine.AnimationState.TrackEntryDelegate>((act) =>
        {
            return new Spine.AnimationState.TrackEntryDelegate((trackEntry) =>
            {
                ((Action<TrackEntry>)act)(trackEntry);
            });
        });

        appdomain.DelegateManager.RegisterFunctionDelegate<Dbase, ulong>();
        appdomain.DelegateManager.RegisterFunctionDelegate<object, ulong>();
        appdomain.DelegateManager.RegisterFunctionDelegate<ILTypeInstance, ulong>();

        appdomain.DelegateManager.RegisterMethodDelegate<bool>();
        appdomain.DelegateManager.RegisterMethodDelegate<EnhanceScrollViewItem>();
        appdomain.DelegateManager.RegisterFunctionDelegate<Dbase, Dbase, int>();
        appdomain.DelegateManager.RegisterMethodDelegate<int>();
        appdomain.DelegateManager.RegisterMethodDelegate<RpcConnection, bool, object>();
        appdomain.DelegateManager.RegisterMethodDelegate<RpcConnection, int, ushort, Dbase>();
        appdomain.DelegateManager.RegisterMethodDelegate<RpcConnection, int, Dbase>();
        appdomain.DelegateManager.RegisterMethodDelegate<bool, RpcConnection, string, object>();
        appdomain.DelegateManager.RegisterMethodDelegate<bool, RpcConnection, string>();

        appdomain.DelegateManager.RegisterFunctionDelegate<Mars.Core.Dbase, bool>();
        appdomain.DelegateManager.RegisterMethodDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance>();
        appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, bool>();

        appdomain.DelegateManager.RegisterMethodDelegate<System.Object>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Object, System.Object>();
        appdomain.DelegateManager.RegisterFunctionDelegate<System.Object>();
        appdomain.DelegateManager.RegisterFunctionDelegate<System.Object, System.Object>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Object, System.Object, System.Object>();

        appdomain.DelegateManager.RegisterFunctionDelegate<System.Collections.Generic.IList<Mars.Core.Dbase>, System.Boolean>();

        appdomain.DelegateManager.RegisterDelegateConvertor<System.Comparison<int>>((act) =>
        {
            return new System.Comparison<int>((x, y) =>
            {
                return ((Func<int, int, int>)act)(x, y);
            });
        });
        appdomain.DelegateManager.RegisterDelegateConvertor<System.Comparison<long>>((act) =>
        {
            return new System.Comparison<long>((x, y) =>
            {
                return ((Func<long, long, int>)act)(x, y);
            });
        });


        appdomain.DelegateManager.RegisterDelegateConvertor<System.Comparison<ILTypeInstance>>((act) =>
        {
            return new System.Comparison<ILTypeInstance>((x, y) =>
            {
                return ((Func<ILTypeInstance, ILTypeInstance, int>)act)(x, y);
            });
        });
        appdomain.DelegateManager.RegisterFunctionDelegate<int, int, int>();
        appdomain.DelegateManager.RegisterFunctionDelegate<long, long, int>();

        appdomain.DelegateManager.RegisterFunctionDelegate<ILTypeInstance, ILTypeInstance, int>();



        appdomain.DelegateManager.RegisterMethodDelegate<int, string>();

        appdomain.DelegateManager.RegisterDelegateConvertor<System.Threading.TimerCallback>((act) =>
        {
            return new System.Threading.TimerCallback((state) =>
            {
                ((Action<object>)act)(state);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<DOSetter<float>>((act) =>
        {
            return new DOSetter<float>((pNewValue) =>
            {
                ((Action<float>)act)(pNewValue);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<DOGetter<float>>((act) =>
        {
            return new DOGetter<float>(() =>
            {
                return ((Func<float>)act)();
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<UnityAction>((act) =>
        {
            return new UnityAction(() =>
            {
                ((Action)act)();
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<UnityAction<PointerEventData>>((act) =>
        {
            return new UnityAction<PointerEventData>((arg0) =>
            {
                ((Action<PointerEventData>)act)(arg0);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<TweenCallback>((act) =>
        {
            return new TweenCallback(() =>
            {
                ((Action)act)();
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<System.Comparison<Dbase>>((act) =>
        {
            return new System.Comparison<Dbase>((x, y) =>
            {
                return ((Func<Dbase, Dbase, int>)act)(x, y);
            });
        });
        appdomain.DelegateManager.RegisterDelegateConvertor<System.Predicate<Dbase>>((act) =>
        {
            return new System.Predicate<Dbase>((obj) =>
            {
                return ((Func<Dbase, bool>)act)(obj);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<UnityAction<string>>((act) =>
        {
            return new UnityAction<string>((arg0) =>
            {
                ((Action<string>)act)(arg0);
            });
        });

        appdomain.DelegateManager.RegisterFunctionDelegate<string, string, int>();
        appdomain.DelegateManager.RegisterDelegateConvertor<System.Comparison<string>>((act) =>
        {
            return new System.Comparison<string>((x, y) =>
            {
                return ((Func<string, string, int>)act)(x, y);
            });
        });


        appdomain.DelegateManager.RegisterMethodDelegate<System.Single>();
        appdomain.DelegateManager.RegisterDelegateConvertor<UnityAction<System.Single>>((act) =>
        {
            return new UnityAction<System.Single>((arg0) =>
            {
                ((Action<System.Single>)act)(arg0);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<UnityAction<System.Boolean>>((act) =>
        {
            return new UnityAction<System.Boolean>((arg0) =>
            {
                ((Action<System.Boolean>)act)(arg0);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<UnityAction<System.Int32>>((act) =>
        {
            return new UnityAction<System.Int32>((arg0) =>
            {
                ((Action<System.Int32>)act)(arg0);
            });
        });

        appdomain.DelegateManager.RegisterFunctionDelegate<System.Collections.Generic.List<ILTypeInstance>>();

        appdomain.DelegateManager.RegisterFunctionDelegate<Mars.Core.PacketReader, Mars.Core.Dbase>();
        appdomain.DelegateManager.RegisterFunctionDelegate<Mars.Core.PacketWriter, Mars.Core.Dbase, byte[]>();

        appdomain.DelegateManager.RegisterMethodDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, Mars.Core.Dbase>();
        appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, System.Int32, System.Boolean>();
        appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, System.Boolean>();


        appdomain.DelegateManager.RegisterFunctionDelegate<ILRuntime.Runtime.Intepreter.ILTypeInstance, System.Collections.Generic.List<ILRuntime.Runtime.Intepreter.ILTypeInstance>>();

        appdomain.DelegateManager.RegisterFunctionDelegate<System.Int32, System.Boolean, System.Boolean>();

        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Vector2>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Int32, cn.sharesdk.unity3d.ResponseState, cn.sharesdk.unity3d.PlatformType, System.Collections.Hashtable>();

        appdomain.DelegateManager.RegisterDelegateConvertor<cn.sharesdk.unity3d.ShareSDK.EventHandler>((act) =>
        {
            return new cn.sharesdk.unity3d.ShareSDK.EventHandler((reqID, state, type, data) =>
            {
                ((Action<System.Int32, cn.sharesdk.unity3d.ResponseState, cn.sharesdk.unity3d.PlatformType, System.Collections.Hashtable>)act)(reqID, state, type, data);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<UnityAction<Vector2>>((act) =>
        {
            return new UnityAction<Vector2>((arg0) =>
            {
                ((Action<Vector2>)act)(arg0);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<System.Predicate<ILRuntime.Runtime.Intepreter.ILTypeInstance>>((act) =>
        {
            return new System.Predicate<ILRuntime.Runtime.Intepreter.ILTypeInstance>((obj) =>
            {
                return ((Func<ILRuntime.Runtime.Intepreter.ILTypeInstance, bool>)act)(obj);
            });
        });

        
        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Purchasing.InitializationFailureReason>();
        appdomain.DelegateManager.RegisterMethodDelegate<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason>();
        appdomain.DelegateManager.RegisterFunctionDelegate<UnityEngine.Purchasing.PurchaseEventArgs, UnityEngine.Purchasing.PurchaseProcessingResult>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Boolean, System.Int32>();
        appdomain.DelegateManager.RegisterFunctionDelegate<System.String, System.Boolean>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.String, System.String>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Collections.Generic.List<UnityEngine.RectTransform>>();
        appdomain.DelegateManager.RegisterMethodDelegate<ListViewEx, System.Collections.Generic.List<UnityEngine.RectTransform>>();

        appdomain.DelegateManager.RegisterMethodDelegate<System.Int32, UnityEngine.RectTransform>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Int32, UnityEngine.RectTransform, System.Boolean>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.String, System.Single>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Collections.Generic.List<UnityEngine.RectTransform>, System.Boolean>();
        appdomain.DelegateManager.RegisterMethodDelegate<ListViewEx, System.Int32, UnityEngine.RectTransform>();
        appdomain.DelegateManager.RegisterMethodDelegate<Mars.Core.Dbase>();
        appdomain.DelegateManager.RegisterMethodDelegate<System.Int32, System.Int32>();
        appdomain.DelegateManager.RegisterFunctionDelegate<System.Int32, System.Int32>();
        appdomain.DelegateManager.RegisterMethodDelegate<Mars.Core.RpcConnection, System.UInt16, Mars.Core.Dbase>();

        RedirectMethod();
        CLRBindings.Initialize(appdomain);
    }

    protected virtual void OnFixedAOT()
    {
        string[,] aa = new string[,]
        {
        {
            string.Empty,string.Empty,
        }
    };

        Dictionary<int, Color> cc = new Dictionary<int, Color>();
    }

    unsafe void RedirectMethod()
    {
        var flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

        Type ugui_text = typeof(UnityEngine.UI.Text);
        Type[] arrayType = new Type[]
        {
            typeof(string)
        };
        var method = ugui_text.GetMethod("set_text", flag, null, arrayType, null);
        appdomain.RegisterCLRMethodRedirection(method, set_text_0);

        Type ugui_image = typeof(UnityEngine.UI.Image);
        arrayType = new Type[]
        {
            typeof(UnityEngine.Sprite)
        };
        method = ugui_image.GetMethod("set_sprite", flag, null, arrayType, null);
        appdomain.RegisterCLRMethodRedirection(method, set_sprite_0);

    }

    public unsafe static ILRuntime.Runtime.Stack.StackObject* set_text_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, System.Boolean isNewObj)
    {
        ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
        ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
        ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1 + 1);

        ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
        System.String s = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
        __intp.Free(ptr_of_this_method);

        ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1 + 1);
        UnityEngine.UI.Text instance_of_this_method = (UnityEngine.UI.Text)typeof(UnityEngine.UI.Text).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
        __intp.Free(ptr_of_this_method);

        if (instance_of_this_method.text != s)
        {

            instance_of_this_method.text = s;

        }

        return __ret;
    }

    public unsafe static ILRuntime.Runtime.Stack.StackObject* set_sprite_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, System.Boolean isNewObj)
    {
        ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
        ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
        ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1 + 1);

        ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
        UnityEngine.Sprite s = (UnityEngine.Sprite)typeof(UnityEngine.Sprite).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
        __intp.Free(ptr_of_this_method);

        ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1 + 1);
        UnityEngine.UI.Image instance_of_this_method = (UnityEngine.UI.Image)typeof(UnityEngine.UI.Image).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
        __intp.Free(ptr_of_this_method);

        if (instance_of_this_method.sprite != s)
        {

            instance_of_this_method.sprite = s;

        }

        return __ret;
    }



}
