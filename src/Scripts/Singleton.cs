using UnityEngine;

public class Singleton <T> where T : new() {
	protected static T m_singleton = default(T);
	
	public static T Get() {
		if (m_singleton == null) {
			T new_object = new T();
			m_singleton = new_object;
		}
		return m_singleton;
	}
}
