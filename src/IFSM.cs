/*
 * A base state for a simple state machine in which the one shared current state is closed before
 * the next opens.
 */
using UnityEngine;

namespace RALNEZO
{
public class IFSM : MonoBehaviour
{
    #region ShareData
    public static IFSM current;
    #endregion

    #region static api
    /// <summary>
    /// next must not be null: it becomes current before Open is called on it.
    /// </summary>
    public static void ChangeTo(IFSM next)
    {
        if (null != current)
            current.Close();

        current = next;

        current.Open();
    }
    #endregion

    #region virtual method
    protected virtual void Open()
    {
        Dev.Log.Normal("FSM TEST : [" + this + "] OPEN");
	}

    protected virtual void Close()
    {
		Dev.Log.Normal("FSM TEST : [" + this + "] close");
	}
    #endregion
}
}
