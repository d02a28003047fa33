using System;
using System.Diagnostics;

using UnityEngine;

namespace RALNEZO
{
    public static class StackViewer
    {
        public static void Trace()
        {
            string file; string method; int line;
            Dump(out file, out method, out line);

            Dev.Log.Normal(file + " :  " + method + " (" + line + ")");
        }

        public static void Trace(string name)
        {
            string file; string method; int line;
            Dump(out file, out method, out line);

            Dev.Log.Normal("[" + name + "]   " + file + "   " + method + " (" + line + ")");
        }

        public static string Get()
        {
            string file; string method; int line;
            Dump(out file, out method, out line);

            return string.Format("{0} : {1} ({2})", file, method, line);
        }
        
        public static string GetFile()
        {
            string file; string method; int line;
            Dump(out file, out method, out line);

            return file;
        }

        private static void Dump(out string script, out string function, out int line)
        {
            if (false == UnityEngine.Debug.isDebugBuild)
            {
                script = "Stack Dump Failed";
                function = string.Empty;
                line = 0;
                return;
            }

            // Skip count 2 steps over Dump and its public caller to reach their caller.
            StackFrame stackFrame = new StackFrame(2, true);
            if (null == stackFrame)
            {
                script = "Stack Dump Failed";
                function = string.Empty;
                line = 0;
                return;
            }

            // Without debug symbols the file name is null, so script becomes empty and the line is
            // 0.
            string fileFullPath = stackFrame.GetFileName() ?? string.Empty;
            const string BACK_SLUSHER = "\\";
            int lastBackSlusher = fileFullPath.LastIndexOf(BACK_SLUSHER);

            // For "C:\src\Timer.cs" this gives "Timer.cs"; with no backslash, LastIndexOf returns
            // -1 and the whole path is kept.
            script = fileFullPath.Substring(lastBackSlusher + 1);
            function = stackFrame.GetMethod().Name;
            line = stackFrame.GetFileLineNumber();
        }

        /// <summary>
        /// A line-only variant with the same build check and frame skip.
        /// </summary>
        private static void Dump(out int line)
        {
            if (false == UnityEngine.Debug.isDebugBuild)
            {
                line = 0;
                return;
            }

            StackFrame stackFrame = new StackFrame(2, true);
            if (null == stackFrame)
            {
                line = 0;
                return;
            }

            line = stackFrame.GetFileLineNumber();
        }
    }

}
