// Stand-in for UnityEngine's Debug, Gizmos and GUI (the engine is not rebuilt here): they log or record what is drawn.
using System;

namespace UnityEngine
{
    public class Debug
    {
        static void Write(string kind, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Engine.Logs.Add(text);
            Console.WriteLine(kind + text);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { Record("Line", from, to); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Record("WireCube", center, size); }

        static void Record(string kind, Vector3 a, Vector3 b)
        {
            Engine.GizmoRecords.Add(new Engine.Drawing { kind = kind, from = a, to = b, color = color, matrix = matrix });
        }
    }

    public class GUI
    {
        /// <summary>
        /// Unlike Unity, which reacts to a mouse click inside position, this stub returns true once
        /// for each matching text queued by Engine.ClickButton.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Engine.GuiRecords.Add(new Engine.Drawing { kind = "Button", rect = position, text = text });
            return Engine.clicks.Remove(text);
        }

        public static void Label(Rect position, string text)
        {
            Engine.GuiRecords.Add(new Engine.Drawing { kind = "Label", rect = position, text = text });
        }
    }
}
