/*
 * Runs chat-triggered cheats through the console. "uiCamera" sets the drag or tap threshold on
 * every UICamera in the scene, and "message" opens a message box showing the given text. Command
 * names are compared case-insensitively. Any exception from missing arguments or bad numbers is
 * logged and reported as not handled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEZO.Console
{
    public class CheatChat : MonoBehaviour, ConsoleManager.ICommand
    {
        void Awake()
        {
            // This handler registers in Awake, which runs before the Start registration used by
            // the other console handlers.
            ConsoleManager.Inst.Register(this);
        }

        public List<string> GetCommandLine()
        {
            return new List<string>() { 
                string.Format("{0}<command> on chatting", "dcmd:"),
            };
        }

        public bool Execute(string command, string[] args)
        {
            // Arguments are read without length checks, so missing ones raise an index exception,
            // which the catch below logs.
            try
            {
                if (string.Compare(command, "uiCamera", true) == 0)
                {
                    string content = args[0];
                    string value = args[1];
                    CheatUICamera(content, value);
                    return true;
                }
                if (string.Compare(command, "message", true) == 0)
                {
                    string value = args[0];
                    MessageBox.Open("Message", value, MessageBox.Type.Message);
                    return true;
                }
            }
            catch (Exception e)
            {
                Dev.Log.Error(e.ToString());
                return false;
            }
            return false;
        }

        private void CheatUICamera(string content, string value)
        {
            // A content value other than "drag" or "tap" changes no camera. The value is parsed
            // inside the loop, so bad text throws at the first camera found.
            UICamera[] cameras = FindObjectsOfType<UICamera>();
            foreach (UICamera Iter in cameras)
            {
                if (string.Compare(content, "drag", true) == 0)
                    Iter.touchDragThreshold = float.Parse(value);
                else if (string.Compare(content, "tap", true) == 0)
                    Iter.touchClickThreshold = float.Parse(value);
            }
        }
    }
}
