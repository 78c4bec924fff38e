/*
 * Finds an active object of type T in the scene on each GetInstance call.
 */
using UnityEngine;

public class SingletonUI<T> : UIComponent where T : SingletonUI<T> {

	static private T instance;

	static public T GetInstance()
	{
		return (T)GameObject.FindObjectOfType(typeof(T));
	}
}
