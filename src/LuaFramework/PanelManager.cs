/*
 * Instantiates UI panel prefabs from asset bundles, parents them under one of five UI layer roots,
 * and destroys panels by name. The root properties find their transforms lazily and cache them:
 * three by tag, and the guide and foremost roots by child name under the parent of the pop root.
 * CreatePanel loads asynchronously, so the panel exists only once the loader's callback runs, and
 * that callback is where the optional Lua function receives the new object.
 */
using UnityEngine;
using LuaInterface;
using Object = UnityEngine.Object;

namespace LuaFramework
{
    /// <summary>
    /// 面板管理器
    /// </summary>
    public class PanelManager : Manager
    {
        private Transform parent;
        Transform m_NormalParent;
        Transform m_FixedParent;
        Transform m_PopParent;
        Transform m_GuideParent;
        Transform m_ForemostParent;

        /// <summary>
        /// The search by tag runs whenever the cached value compares equal to null, which in Unity
        /// is also true after the root is destroyed, so a destroyed root is looked up again; if no
        /// object has the tag, null is returned and nothing is cached.
        /// </summary>
        public Transform normalParent
        {
            get
            {
                if (m_NormalParent == null)
                {
                    var root = GameObject.FindWithTag("NormalRoot");
                    if (root != null)
                    {
                        m_NormalParent = root.transform;
                    }
                }
                return m_NormalParent;
            }
        }


        public Transform fixedParent
        {
            get
            {
                if (m_FixedParent == null)
                {
                    var root = GameObject.FindWithTag("FixedRoot");
                    if (root != null)
                    {
                        m_FixedParent = root.transform;
                    }
                }
                return m_FixedParent;
            }
        }

        public Transform popParent
        {
            get
            {
                if (m_PopParent == null)
                {
                    var root = GameObject.FindWithTag("PopRoot");
                    if (root != null)
                    {
                        m_PopParent = root.transform;
                    }
                }
                return m_PopParent;
            }
        }

        /// <summary>
        /// Needs popParent to resolve: with no PopRoot-tagged object, reading popParent.parent
        /// throws. Find with a plain name searches only the direct children of that parent.
        /// </summary>
        public Transform guideParent
        {
            get
            {
                if (m_GuideParent == null)
                {
                    m_GuideParent = popParent.parent.Find("GuideRoot");
                }
                return m_GuideParent;
            }
        }

        public Transform foremostParent
        {
            get
            {
                if (m_ForemostParent == null)
                {
                    m_ForemostParent = popParent.parent.Find("ForeMostRoot");
                }
                return m_ForemostParent;
            }
        }

        public void CreatePanel(string name, int panelType, LuaFunction func = null)
        {
            // For name "UI/Login" the bundle path is "ui/login.unity3d" and the object is named
            // "Login"; with no slash LastIndexOf gives -1, so the whole name is kept.
            string path = name.ToLower() + ".unity3d";
            int lindex = name.LastIndexOf("/");
            string loadAssetName = name.Substring(lindex + 1, name.Length - lindex - 1);
            ResManager.LoadAsset(path, (objs) =>
            {
                // An empty result or a first asset that is not a GameObject creates nothing, and
                // func is then never called.
                if (objs.Length == 0)
                    return;
                GameObject prefab = objs[0] as GameObject;
                if (prefab == null) return;
                GameObject go = Instantiate(prefab);
                go.name = loadAssetName;
                go.layer = LayerMask.NameToLayer("UI");
                Transform parent = null;
                // Any panelType outside 0 to 4 leaves parent null, so SetParent(null, false) puts
                // the panel at the scene root.
                switch (panelType)
                {
                    case 0:
                        parent = normalParent;
                        break;
                    case 1:
                        parent = fixedParent;
                        break;
                    case 2:
                        parent = popParent;
                        break;
                    case 3:
                        parent = guideParent;
                        break;
                    case 4:
                        parent = foremostParent;
                        break;
                    default:
                        break;
                }
                go.transform.SetParent(parent, false);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent<LuaBehaviour>();
                if (func != null) func.Call(go);

                Debug.LogWarning("CreatePanel::>> " + name + " " + prefab);
            }, null);
        }

        public void ClosePanel(string name)
        {
            // Looks for an active object named name plus "Panel", so ClosePanel("Login") finds
            // "LoginPanel"; CreatePanel names objects by their last path segment, so they match
            // only when that segment ends in "Panel". Only the first match found is destroyed.
            var panelName = name + "Panel";
            var panel = GameObject.Find(panelName);
            if (panel == null) return;
            Object.Destroy(panel.gameObject);
        }
    }
}
