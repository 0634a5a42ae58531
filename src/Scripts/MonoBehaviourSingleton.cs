using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Object
{
	protected static T m_singleton;
}
