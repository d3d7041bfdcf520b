/*
 * Histogram test for random values. A coroutine draws batches of 1000 values in [0,1] and counts
 * them into 50 buckets. When yura is set, each value is reshaped first. RESULT logs each bucket
 * with its rounded share.
 */
using UnityEngine;
using System.Collections;

public class csTestUragi : MonoBehaviour {

	const int MAX		= 50;
	int cntran			= 0;
	int cntyura			= 0;
	int[] ranCounts		= new int[MAX];
	int[] yuraCounts	= new int[MAX];

	public AudioSource _source;
	bool yura			= true;
	bool aaa			= true;

	// Use this for initialization
	void Start () {
		float val = Random.Range(0f,1f);

		if (yura) {
			if (val < 0.5f) {
				// Worked values: 0.25 becomes 0.375, and 0.75 becomes 0.625 through the else
				// branch.
				val += 2f * val * val;
			} else {
				val -= 2f * (1f-val) * (1f-val);
			}
		}


		StartCoroutine( test(val) );
	}

	void OnGUI () {

		if (GUI.Button(new Rect(0,0,100,100),"RAN"))
		{
			yura = false;
		}

		if (GUI.Button(new Rect(100,0,100,100),"YURA"))
		{
			yura = true;
		}
		if (GUI.Button(new Rect(200,0,100,100),"RESULT"))
		{
			

			int sumval	= 0;
			for(int i=0; i<ranCounts.Length; i++) {
				sumval	+= ranCounts[i];
			}

			string str	= string.Empty;
			str 		= "random \n";
			for(int i=0; i<ranCounts.Length; i++) {
				// The count is rounded to the nearest whole percent. For example, 23 of 1000 gives
				// 2.3 + 0.5, which truncates to 2.
				str	+= "[" + i + "] = " + ranCounts[i] + ", " + (int)((float)ranCounts[i] / (float)sumval * 100f + 0.5f) + "per";
				str += "\n";
			}
			
			sumval	= 0;
			str 	+= "random \n";
			for(int i=0; i<yuraCounts.Length; i++) {
				sumval	+= yuraCounts[i];
			}
			for(int i=0; i<yuraCounts.Length; i++) {
				str	+= "[" + i + "] = " + yuraCounts[i] + ", " + (int)((float)yuraCounts[i] / (float)sumval * 100f + 0.5f)+ "per";
				str += "\n";
			}
			Debug.Log(str);
		}
	}

	IEnumerator test(float val)
	{
		


		for (int ii = 0; ii < 1000; ii++) {
			float ran = Random.Range(0f,1f);
			if (yura) {
				if (ran < 0.5f) {
					ran += 2f * ran * ran;
				} else {
					ran -= 2f * (1f-ran) * (1f-ran);
				}
				// Times 50 maps [0,1) onto bucket indexes 0 to 49.
				yuraCounts[(int)(ran * 50f)]	+= 1;
			} else {
				ranCounts[(int)(ran * 50f)]		+= 1;
			}

		}

		if (yura) {
			cntyura += 1;
		} else {
			cntran += 1;
		}

		// After 101 reshaped batches, sampling switches to plain values.
		if (100 < cntyura) {
			yura = false;
		}

		// Once more than 100 plain batches are done, it stops chaining new batches.
		if (100 < cntran) {
			Debug.Log("owari");
		} else {
			StartCoroutine( test(0f) );
		}
		yield return null;


	}

}
