/*
 * A persistent singleton with two logging coroutines. st yields on test through StartCoroutine, so
 * its second log comes after test's 2 s wait. Neither is started in this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Handler : SingletonDontDestoryUnity<Handler>
{
	IEnumerator test()
	{
		Debug.Log("timea" + Time.time);
		yield return new WaitForSeconds(2);
		Debug.Log("timeb" + Time.time);
	}
	
	IEnumerator st()
	{
		Debug.Log("sta" + Time.time);
		yield return StartCoroutine(test());
		Debug.Log("stb" + Time.time);
	}
	
	// Use this for initialization
	void Start ()
	{

	}
}
