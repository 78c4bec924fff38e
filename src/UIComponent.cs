/*
 * Base for UI components: Init runs the synchronous hook, then starts the asynchronous hook as a
 * coroutine, and subclasses override both. ParamHash builds a Hashtable from alternating key and
 * value arguments; for an odd count it logs and returns null.
 */
using UnityEngine;
using System.Collections;

public class UIComponent :MonoBehaviour {
	public void Init(Hashtable param = null)
	{
		SyncInit(param);
		AsynInit(param);
	}

	protected void SyncInit(Hashtable param = null)
	{		
		doSyncInit(param);
	}

	protected void AsynInit(Hashtable param = null)
	{
		StartCoroutine(doAsynInit(param));
	}

	protected virtual void doSyncInit(Hashtable param) 
	{		
	}

	protected virtual IEnumerator doAsynInit(Hashtable param) 
	{
		yield return 0;
	}

	public static Hashtable ParamHash(params object[] param)
	{
		if (param.Length % 2 != 0)
		{
			Logger.error(Module.UI, "params length has error");
			return null;
		}
		
		Hashtable parameters = new Hashtable(param.Length / 2);
		for (int i = 0; i < param.Length; i += 2)
		{
			parameters.Add(param[i], param[i + 1]);
		}

		return parameters;
	}
}
