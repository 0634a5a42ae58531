/*
 * Lazy plain-class singleton: Get creates a T with new() the first time none is cached.
 */
using UnityEngine;

public class Singleton <T> where T : new() {
	protected static T m_singleton = default(T);
	
	public static T Get() {
		if (m_singleton == null) {
			m_singleton = new T();
		}
		return m_singleton;
	}
}
