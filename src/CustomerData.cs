/*
 * Holds a patience value for each of 16 customer indices, filled once when the singleton wakes.
 */
using UnityEngine;

public class CustomerData : SingletonMonoBehaviour<CustomerData>
{
	public float[] customerPatience;
	
	
	void AwakeSingleton()
	{
		InitializeArrays();
	}
	
	void InitializeArrays()
	{
		// Index 9 is 40, index 10 is 60, indices 11 and 12 are 90, indices 13 and 14 are 100, and
		// every other index is 50.
		customerPatience = new float[16];
		customerPatience[0] = 50.0f; //50
		customerPatience[1] = 50.0f;
		customerPatience[2] = 50.0f;
		customerPatience[3] = 50.0f;
		customerPatience[4] = 50.0f;//4
		customerPatience[5] = 50.0f;
		customerPatience[6] = 50.0f;
		customerPatience[7] = 50.0f;
		customerPatience[8] = 50.0f;
		customerPatience[9] = 40;//9
		
		customerPatience[10] = 60.0f;
		customerPatience[11] = 90.0f;
		customerPatience[12] = 90.0f;
		customerPatience[13] = 100.0f;
		customerPatience[14] = 100.0f;//14
		customerPatience[15] = 50.0f;
	}
}
