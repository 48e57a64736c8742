/*
 * Tests how ILRootBehaviour hosts a script assembly. On Android the scripts load as ordinary types
 * (IsJit, with no appdomain), while on WindowsPlayer they run inside an ILRuntime AppDomain with
 * binders, field getters and method redirects registered. StartHost sets the platform, points the
 * host at scripts/ScriptAssembly.dll and ticks one frame so the host starts, after which the tests
 * find script types by full name through GetTypes. GameRootBehaviour is checked separately in its
 * fast mode, where it builds GameRoot from this assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class HostTests
{
    /// <summary>
    /// Exposes the host's script root and calls the root's update method through the AppDomain, so
    /// tests can drive updates by hand.
    /// </summary>
    class ScriptHost : ILRootBehaviour
    {
        public object Root { get { return ScriptRoot; } }

        public void UpdateRoot()
        {
            ScriptRootType.AppDomain.Invoke(ScriptRootUpdateMethod, ScriptRoot, new object[0]);
        }
    }

    static ScriptHost StartHost(RuntimePlatform platform)
    {
        EngineLoop.Reset();
        Application.platform = platform;
        var host = new GameObject("host").AddComponent<ScriptHost>();
        host.ScriptName = "ScriptRoot";
        host.AssemblyPath = "scripts/ScriptAssembly.dll";
        // One tick lets the behaviour's start-up run and load the assembly.
        EngineLoop.Tick(0.02f);
        return host;
    }

    static Type ScriptType(ScriptHost host, string name)
    {
        return host.GetTypes().First(t => t.FullName == name);
    }

    [Fact]
    public void FastModeConstructsTheRootOfThisAssembly()
    {
        EngineLoop.Reset();
        new GameObject("UILowestCanvas").AddComponent<Canvas>();
        var behaviour = new GameObject("GameRoot").AddComponent<GameRootBehaviour>();

        EngineLoop.Tick(0.02f);

        Assert.True(behaviour.IsJit);
        // OnUpdateEvents is private, so it is read through reflection. Its invocation list should
        // include a method of the constructed GameRoot.
        var onUpdate = (Action)typeof(GameRootBehaviour).GetField("OnUpdateEvents", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(behaviour);
        Assert.Contains(onUpdate.GetInvocationList(), d => d.Target is GameRoot);
    }

    [Fact]
    public void AssemblyModeLoadsTheScriptAssemblyAndConstructsItsRoot()
    {
        var host = StartHost(RuntimePlatform.Android);

        Assert.True(host.IsJit);
        Assert.Null(host.appdomain);
        // ScriptRoot's static field Last holds the constructed root, and that root's Behaviour
        // field points back to the host.
        var root = ScriptType(host, "ScriptRoot").GetField("Last").GetValue(null);
        Assert.Same(host, root.GetType().GetField("Behaviour").GetValue(root));
    }

    [Fact]
    public void ILRuntimeModeRegistersEverythingAndRunsTheRootsUpdate()
    {
        var host = StartHost(RuntimePlatform.WindowsPlayer);

        Assert.False(host.IsJit);
        var app = host.appdomain;
        Assert.IsType<Vector3Binder>(((CLRType)app.GetType(typeof(Vector3))).ValueTypeBinder);
        Assert.True(app.FieldGetterMap.ContainsKey(typeof(ExceptionShell).GetField("state")));
        // Under the interpreter the root is an ILTypeInstance, and its CLRInstance is the object
        // whose fields are read here.
        var root = ((ILTypeInstance)host.Root).CLRInstance;
        Assert.Same(host, root.GetType().GetField("Behaviour").GetValue(root));

        host.UpdateRoot();
        host.UpdateRoot();

        // Each UpdateRoot call ran the script's update once, so the counter reads 2.
        Assert.Equal(2, root.GetType().GetField("Updates").GetValue(root));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.WindowsPlayer)]
    public void GetSubclassReturnsTheScriptsSubclasses(RuntimePlatform platform)
    {
        var host = StartHost(platform);
        var page = ScriptType(host, "ScriptPage");

        // HomePage is the only script subclass of ScriptPage, in both modes.
        Assert.Equal(new[] { ScriptType(host, "HomePage") }, host.GetSubclass(page));
    }

    [Fact]
    public unsafe void TextAndImageSettersAreRedirected()
    {
        var host = StartHost(RuntimePlatform.WindowsPlayer);
        var map = host.appdomain.RedirectMap;
        var text = new GameObject("t").AddComponent<Text>();
        var stack = stackalloc StackObject[2];
        var managed = new List<object>();
        // Pushes the Text instance and then the string, matching the setter's this-then-value
        // argument order. The pointer returned by the first push feeds the second push.
        ILIntepreter.PushObject(ILIntepreter.PushObject(stack, managed, text), managed, "ready");

        // The redirect receives the pointer just past both pushed values and reads its arguments
        // back from there.
        map[typeof(Text).GetMethod("set_text")](new ILIntepreter(host.appdomain), stack + 2, managed, null, false);

        Assert.Equal("ready", text.text);
        // Image.set_sprite is redirected to a method named set_sprite_0.
        Assert.Equal("set_sprite_0", map[typeof(Image).GetMethod("set_sprite")].Method.Name);
    }
}
