/*
 * One static helper that sets a GameObject's own layer; its children keep theirs.
 */
using UnityEngine;

namespace Common
{
    public static class GameFunctionLibrary
    {
        public static void SetLayer(GameObject go, int layer)
        {
            go.layer = layer;
        }
    }
}
