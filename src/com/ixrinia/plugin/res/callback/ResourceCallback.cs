/*
 * Callback signatures for finished single-asset, asset-array and scene loads, plus the states a
 * scene load reports through its callback.
 */
using System;

namespace com.ixrinia.plugin.res.callback
{
    public class ResourceCallback
    {
        /// <summary>
        /// With only the System directive, Object here is System.Object, not UnityEngine.Object.
        /// </summary>
        public delegate void DelegateResourceCallBack(int index, Object obj);

        public delegate void DelegateResourceArrayCallBack(int index, object[] objArray);

        public delegate void DelegateSceneLoadedCallback(string sceneName, LoadSceneState state, float progress, int errorCode);

        public enum LoadSceneState
        {
            Error = 0,
            Progress = 1,
            Finished = 2
        }
    }
}
