// Stands in for UnityEngine.UI.CanvasUpdateRegistry: layout roots and graphics marked dirty are
// rebuilt at the end of the frame (layout first, then meshes), as Unity does before rendering. The
// end-of-frame wait runs as a coroutine of the behaviour that marked something dirty.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial class CanvasUpdateRegistry
    {
        private static readonly List<RectTransform> s_LayoutRoots = new List<RectTransform>();
        private static readonly List<Graphic> s_Graphics = new List<Graphic>();
        private static MonoBehaviour s_Waiter;
        private static int s_WaiterFrame;

        // A wait still pending from an earlier frame was stopped with its owner's coroutines.
        private static void Schedule(MonoBehaviour owner)
        {
            if (s_Waiter != null && s_Waiter.isActiveAndEnabled && Time.frameCount <= s_WaiterFrame + 1)
                return;
            s_Waiter = owner;
            s_WaiterFrame = Time.frameCount;
            owner.StartCoroutine(EndOfFrame());
        }

        private static IEnumerator EndOfFrame()
        {
            yield return new WaitForEndOfFrame();
            s_Waiter = null;
            PerformUpdate();
        }

        internal static void RegisterLayoutRoot(RectTransform layoutRoot)
        {
            if (!s_LayoutRoots.Contains(layoutRoot))
                s_LayoutRoots.Add(layoutRoot);
            Schedule(layoutRoot.GetComponent<LayoutGroup>());
        }

        public static void RegisterCanvasElementForGraphicRebuild(Graphic element)
        {
            if (!s_Graphics.Contains(element))
                s_Graphics.Add(element);
            Schedule(element);
        }

        private static void PerformUpdate()
        {
            var roots = s_LayoutRoots.ToArray();
            s_LayoutRoots.Clear();
            foreach (var root in roots)
            {
                if (root != null)
                    LayoutRebuilder.ForceRebuildLayoutImmediate(root);
            }
            var graphics = s_Graphics.ToArray();
            s_Graphics.Clear();
            foreach (var graphic in graphics)
            {
                if (graphic != null && graphic.IsActive())
                    graphic.Rebuild(CanvasUpdate.PreRender);
            }
        }
    }
}
