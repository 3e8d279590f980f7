/*
 * Debug IMGUI page listing how many entries wait in the resource manager's asset and scene queues.
 * The constructor lays out a two-column list and fills it once. Update and the Refresh button both
 * rebuild the rows from ResourceManager.Singleton, and Back returns to the main debug page.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.ixrinia.plugin.res.debuger
{
    internal class DebugUI_LoadingQueue : IDebugUI
    {
        private Vector2 sp = new Vector2(0, 100);
        private Vector2 lt = new Vector2(100, 100);

        private GUI_ListView m_ListView = new GUI_ListView();

        public DebugUI_LoadingQueue()
        {
            m_ListView.SetPosition(100, 100);
            m_ListView.SetTitleHeight(20);
            m_ListView.SetRowHeight(18);
            m_ListView.AddTitle("Queue", 100);
            m_ListView.AddTitle("Count", 100);

            m_ListView.AddRowClickedListener(new GUI_ListView.OnRowClickedListener(OnRowClickedListener));
            RefreshData();
        }

        public void Draw()
        {
            if (GUI.Button(new Rect(100, 50, 100, 20), "Back"))
            {
                ResDebuger.GetInstance().ShowMain();
            }

            if (GUI.Button(new Rect(200, 50, 100, 20), "Refresh"))
            {
                RefreshData();
            }

            m_ListView.Draw();
        }

        private void RefreshData()
        {
            // Clearing first keeps exactly two rows; otherwise every refresh, including each
            // Update call, would append duplicate rows.
            m_ListView.ClearRowData();
            m_ListView.AddRow("Asset", ResourceManager.Singleton.m_Queue.Count.ToString());
            m_ListView.AddRow("Scene", ResourceManager.Singleton.m_SceneQueue.Count.ToString());
        }
        private void OnRowClickedListener(int row, int column)
        {

        }

        public void Update()
        {
            RefreshData();
        }

    }
}
