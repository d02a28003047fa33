/*
 * Handles the "admin" console command by turning its arguments into GeneralCmdReq text commands
 * and sending them through Network.Proxy. The component registers itself with ConsoleManager in
 * Start. Execute picks a branch from args[0], rebuilds the command string from the remaining
 * arguments and sends it. The mito and cash branches also add the same amount to the local
 * MyAccount stock and raise a content-changed notification. Handled branches end with OnSucceed,
 * while short argument lists and unknown sub-commands end with OnFailed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEZO.Console
{
    public class Admin : MonoBehaviour, ConsoleManager.ICommand
    {
        void Start()
        {
            // The command becomes available only once Start has run on an active object.
            ConsoleManager.Inst.Register(this);
        }

        /// <summary>
        /// These are the help lines; /dbquery is handled by Execute but has no help line here.
        /// </summary>
        public List<string> GetCommandLine()
        {
            string tag = "admin";
            return new List<string>() {     
                string.Format("{0} < {1} > < Count >", tag, "/addmito"),
                string.Format("{0} < {1} > < Count >", tag, "/addcash"),
                string.Format("{0} < {1} > < Count >", tag, "/addstamina"),
                string.Format("{0} < {1} > < Count >", tag, "/userstamina"),
                string.Format("{0} < {1} > < ItemName > [ Count ] (Default : 1)", tag, "/getitem"),
            };
        }

        public bool Execute(string command, string[] args)
        {
            // Returning false lets ConsoleManager offer the input to other handlers. Returning
            // true means this handler took the input, whether it then succeeded or failed.
            if (command != "admin")
                return false;

            // Every branch reads args[1], so fewer than two arguments fails here. For example,
            // "admin /addcash" with no count stops at this check.
            if (args.Length < 2)
            {
                ConsoleManager.OnFailed(command, "Invalid Arguments");
                return true;
            }

            if (args[0] == "/addmito")
            {
                GeneralCmdReq req = GeneralCmdReq.Instance();
                req.cmd = string.Format("{0} {1}", "/addmito", args[1]);
                Network.Proxy.Send(req);

                // The local balance is read, raised by the same count that was sent, and assigned
                // back. For example, a count of 500 adds 500 to mito. The request has already been
                // sent before Convert.ToInt64 parses the text.
                Content.Instance.MyAccount.Stock desc = Content.Instance.MyAccount.Inst.stock;
                desc.mito += Convert.ToInt64(args[1]);
                Content.Instance.MyAccount.Inst.stock = desc;
                // The request is passed along with the changed account, so listeners can tell
                // which request caused the change.
                Network.Proxy.NotifyContentChanged(Define.Contents.MyAccount, Content.Instance.MyAccount.Inst, req);
            }

            else if (args[0] == "/addcash")
            {
                GeneralCmdReq req = GeneralCmdReq.Instance();
                req.cmd = string.Format("{0} {1}", "/addcash", args[1]);
                Network.Proxy.Send(req);

                Content.Instance.MyAccount.Stock desc = Content.Instance.MyAccount.Inst.stock;
                desc.cash += Convert.ToInt64(args[1]);
                Content.Instance.MyAccount.Inst.stock = desc;
                Network.Proxy.NotifyContentChanged(Define.Contents.MyAccount, Content.Instance.MyAccount.Inst, req);
            }
            else if (args[0] == "/dbquery")
            {
                // This joins every argument, including "/dbquery" itself, and leaves a trailing
                // space. For example, {"/dbquery","select","1"} becomes "/dbquery select 1 ".
                string queryString = string.Empty;
                foreach (string Iter in args)
                {
                    queryString += Iter + " ";
                }
                GeneralCmdReq req = GeneralCmdReq.Instance();
                req.cmd = queryString;
                Network.Proxy.Send(req);
            }
            else if (args[0] == "/addstamina")
            {
                GeneralCmdReq req = GeneralCmdReq.Instance();
                req.cmd = string.Format("{0} {1}", "/addstamina", args[1]);
                Network.Proxy.Send(req);
            }
            else if (args[0] == "/userstamina")
            {
                GeneralCmdReq req = GeneralCmdReq.Instance();
                req.cmd = string.Format("{0} {1}", "/userstamina", args[1]);
                Network.Proxy.Send(req);
            }
            else if (args[0] == "/getitem")
            {
                // The count defaults to "1" when only an item name is given. A third argument is
                // sent as text without being parsed.
                string count = "1";
                if (2 < args.Length)
                    count = args[2];

                GeneralCmdReq req = GeneralCmdReq.Instance();
                req.cmd = string.Format("{0} {1} {2}", "/getitem", args[1], count);
                Network.Proxy.Send(req);
            }
            else
            {
                // An unknown sub-command still returns true, so no other handler sees "admin"
                // input.
                ConsoleManager.OnFailed(command, "Invalid Arguments");
                return true;
            }

            // Reached by every matched branch, including /dbquery, which has no help line.
            ConsoleManager.OnSucceed(command);
            return true;
        }
    }
}
