/*
 * Lazy singleton base: Get returns the cached instance, searching the scene for an object of type
 * T when none is cached.
 */
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Object
{
	protected static T m_singleton;

	public static T Get ()
	{
		if (m_singleton == null) {
			m_singleton = (T)FindObjectOfType (typeof(T));
		}
		return m_singleton;
	}
}
