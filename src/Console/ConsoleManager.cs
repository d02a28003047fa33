using System.Collections.Generic;

namespace RALNEZO.Console
{
	/// <summary>
	/// The developer console: a command line ("word arg arg ...") goes to the registered
	/// commands in turn; one that no command takes is sent to the scene as a ConsoleEvent, whose
	/// handlers answer through OnSucceed or OnFailed. Remote commands arrive as ConsoleEvents too.
	/// </summary>
	public class ConsoleManager : Singleton<ConsoleManager>, EventManager.IHandler
	{
		public interface ICommand
		{
			/// <summary>
			/// The usage lines the command offers.
			/// </summary>
			List<string> GetCommandLine();
			/// <summary>
			/// True when the command took the line.
			/// </summary>
			bool Execute(string command, string[] args);
		}

		List<ICommand> commands = new List<ICommand>();

		protected override void OnInstantiated()
		{
			ConsoleEvent.Register(this);
		}

		public void Register(ICommand command)
		{
			if (!commands.Contains(command))
			{
				commands.Add(command);
			}
		}

		public void Execute(string commandLine)
		{
			string[] words = commandLine.Trim().Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (0 == words.Length)
			{
				return;
			}
			string[] args = new string[words.Length - 1];
			System.Array.Copy(words, 1, args, 0, args.Length);
			Execute(words[0], args);
		}

		public void Execute(string command, string[] args)
		{
			Dev.Log.Console(command, string.Join(" ", args), string.Empty);

			// commands on destroyed objects are dropped on the way
			commands.RemoveAll(each => each is UnityEngine.Object && null == (each as UnityEngine.Object));
			foreach (ICommand each in commands.ToArray())
			{
				if (each.Execute(command, args))
				{
					return;
				}
			}

			ConsoleEvent evt = ConsoleEvent.Instance();
			evt.consoleType = Define.ConsoleAction.CommandInput;
			evt.command = command;
			evt.args = args;
			evt.Execute();
		}

		public void OnEvent(IEvent iEvent)
		{
			ConsoleEvent evt = iEvent as ConsoleEvent;
			if (null != evt && Define.ConsoleAction.RemoteInput == evt.consoleType)
			{
				Execute(evt.command, null == evt.args ? new string[0] : evt.args);
			}
		}

		public static void OnSucceed(string command, string result = "")
		{
			Dev.Log.Console(command, "OK", result);
		}

		public static void OnFailed(string command, string reason)
		{
			Dev.Log.Console(command, "FAILED", reason);
		}
	}
}
