/*
 * Base for preference sets: holds an override label and no-op Init and Extract hooks for
 * subclasses.
 */
using UnityEngine;

namespace RALNEZO
{
	public abstract class IPreference
	{
		string whoOverridThis = string.Empty;
		public string WhoOverrideThis
		{
			get { return whoOverridThis; }
			set { whoOverridThis = value; }
		}
		
		public virtual void Init(){}
	
		public virtual void Extract(RALNEZO.Content.Instance.IStage instance){}
	}
}
