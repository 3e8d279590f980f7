/*
 * Places the table in screen pixels: the title line sits at the set position, each column is as
 * wide as the width given with its title, and the rows stack under the titles at the row height.
 * Draw must run inside an IMGUI pass, and it walks column by column, drawing each title and then
 * that column's cell for every row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.ixrinia.plugin.res.debuger
{
    /// <summary>
    /// IMGUI table: a line of titles, and under it one row of buttons per AddRow, whose clicks are
    /// reported as (row, column).
    /// </summary>
    public class GUI_ListView
    {
        public delegate void OnRowClickedListener(int row, int column);

        private int m_X;
        private int m_Y;
        private int m_TitleHeight;
        private int m_RowHeight;
        private List<string> m_Titles = new List<string>();
        private List<int> m_Widths = new List<int>();
        private List<string[]> m_Rows = new List<string[]>();
        private OnRowClickedListener m_Listener;

        public void SetPosition(int x, int y)
        {
            m_X = x;
            m_Y = y;
        }

        public void SetTitleHeight(int height)
        {
            m_TitleHeight = height;
        }

        public void SetRowHeight(int height)
        {
            m_RowHeight = height;
        }

        public void AddTitle(string title, int width)
        {
            m_Titles.Add(title);
            m_Widths.Add(width);
        }

        public void AddRowClickedListener(OnRowClickedListener listener)
        {
            m_Listener += listener;
        }

        /// <summary>
        /// One cell per title.
        /// </summary>
        public void AddRow(params string[] cells)
        {
            // The array is stored as given, not copied; Draw indexes each row by column, so a row
            // needs at least as many cells as there are titles.
            m_Rows.Add(cells);
        }

        public void ClearRowData()
        {
            m_Rows.Clear();
        }

        public void Draw()
        {
            int x = m_X;
            for (int column = 0; column < m_Titles.Count; column++)
            {
                GUI.Label(new Rect(x, m_Y, m_Widths[column], m_TitleHeight), m_Titles[column]);
                for (int row = 0; row < m_Rows.Count; row++)
                {
                    // A cell's top is m_Y plus the title height plus row times the row height:
                    // with a title height of 20 and a row height of 18, row 2 starts at m_Y + 56.
                    if (GUI.Button(new Rect(x, m_Y + m_TitleHeight + row * m_RowHeight, m_Widths[column], m_RowHeight), m_Rows[row][column]) && m_Listener != null)
                    {
                        m_Listener(row, column);
                    }
                }
                // Columns sit side by side, so column 2 starts at m_X plus the widths of columns 0
                // and 1.
                x += m_Widths[column];
            }
        }
    }
}
