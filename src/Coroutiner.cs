// Runs coroutines for static code: each gets a hidden object that lives across scenes and goes when the coroutine ends.
using System.Collections;
using UnityEngine;

public class Coroutiner
{
	public static Coroutine StartCoroutine(IEnumerator routine)
	{
		GameObject host = new GameObject("Coroutiner");
		Runner runner = host.AddComponent<Runner>();
		return runner.Run(routine);
	}

	public class Runner : MonoBehaviour
	{
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public Coroutine Run(IEnumerator routine)
		{
			return StartCoroutine(RunThenDestroy(routine));
		}

		IEnumerator RunThenDestroy(IEnumerator routine)
		{
			yield return StartCoroutine(routine);
			Destroy(gameObject);
		}
	}
}
