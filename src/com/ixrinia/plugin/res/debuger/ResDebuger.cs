using UnityEngine;

namespace com.ixrinia.plugin.res.debuger
{
    /// <summary>
    /// Resource debug overlay: draws its current page in each GUI pass and updates it each frame.
    /// The main page has one button per page.
    /// </summary>
    public class ResDebuger : MonoBehaviour
    {
        private static ResDebuger s_Instance;

        private IDebugUI m_Page; // null while the main page shows

        public static ResDebuger GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("ResDebuger").AddComponent<ResDebuger>();
            }
            return s_Instance;
        }

        public void ShowMain()
        {
            m_Page = null;
        }

        private void OnGUI()
        {
            if (m_Page != null)
            {
                m_Page.Draw();
            }
            else if (GUI.Button(new Rect(100, 50, 100, 20), "LoadingQueue"))
            {
                m_Page = new DebugUI_LoadingQueue();
            }
        }

        private void Update()
        {
            if (m_Page != null)
            {
                m_Page.Update();
            }
        }
    }
}
