/*
 * Drives a loading panel. Awake finds the panel by a fixed scene path, caches its slider and
 * label, and sets an opening message. Callers then show it, update it and hide it. Each public
 * method first tests its cached reference with Unity's bool check, so it does nothing once that
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LuaFramework
{
    public class LoadingUIManager : Manager
    {
        public Transform loadingTransform;
        public Slider slider;
        public Text text;

        //Loading场景加载的页面切换Panel;
        void Awake()
        {
            // GameObject.Find returns only active objects, so this panel must exist and be active
            // when Awake runs, or the .transform access throws.
            loadingTransform = GameObject.Find("UIRoot/NormalRoot/Loading_01_UI").transform;
            slider = loadingTransform.Find("_Slider_01").GetComponent<Slider>();
            text = loadingTransform.Find("_LoadingText").GetComponent<Text>();

            ShowLoadingText("亲爱的船长，请您稍等片刻！");
        }

        public void SetSliderPercentage(float values)
        {
            if (slider)
            {
                slider.value = values;
            }
        }

        public void ShowLoading()
        {
            if (loadingTransform)
            {
                loadingTransform.gameObject.SetActive(true);
            }
        }

        public void ShowLoadingText(string str)
        {
            if (text)
            {
                text.text = str;
            }
        }

        public void DisposeLoading()
        {
            if (loadingTransform)
            {
                loadingTransform.gameObject.SetActive(false);
            }
        }
    }
}
