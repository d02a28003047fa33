/*
 * Handles the "api" console command by sending its first argument as the query of a FacebookEvent
 * with the API action, then reporting success. Arguments after the first are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEZO.Console
{
    public class CmdFBAPI : MonoBehaviour, ConsoleManager.ICommand
    {

        void Start()
        {
            ConsoleManager.Inst.Register(this);
        }

        public List<string> GetCommandLine()
        {
            string tag = "api";
            return new List<string>() {     
                string.Format("{0} < {1} >", tag, "developers.facebook.com/docs/graph-api/reference/v2.0/"),
            };
        }

        public bool Execute(string command, string[] args)
        {
            if (command != "api")
                return false;

            if (args.Length < 1)
            {
                ConsoleManager.OnFailed(command, "Invalid Arguments");
                return true;
            }

            // The event runs at once, and success is reported as soon as Execute returns; no
            // response is waited for.
            FacebookEvent evt = FacebookEvent.Instance();
            evt.action = Define.FacebookAction.API;
            evt.apiQuery = args[0];
            evt.Execute();

            ConsoleManager.OnSucceed(command);
            return true;
        }
    }
}
