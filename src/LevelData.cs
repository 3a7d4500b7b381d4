/*
 * Keeps run-wide level state in one singleton object: which chapter, level and levelIndex is being
 * played, a gameover count and a competition flag, plus fixed tables that other screens index
 * into.
 */
using UnityEngine;

public class LevelData : SingletonMonoBehaviour<LevelData> {
	public float[] singleBarLength;
	public int[] levelProfitRequirement;
	public int chapter;
	public int level;
	public int levelIndex;
	public int numGameover;
	public bool isCompetition;
	public bool goToLevelShop;// when player press restart from Level mode, we go back to the shop first
	
	void AwakeSingleton(){
		initializeArrays();
	}
	
	void initializeArrays(){
		// NOTE: adjust BasketSpawnController's settings accordingly
		singleBarLength = new float[]{33.35f, 33.35f, 25f, 25f, 20f, 20f, 20f}; 
		
		// Seventy goals in seven rows of ten; LoadoutController prints the entry at levelIndex, so
		// levelIndex must stay in 0–69.
		levelProfitRequirement = new int[]{1000,3000,3500,4000,4500,5500,7000,8500,10000,11000,
											3000,3500,4500,5000,6000,7500,9500,11500,13000,14000,
											5000,5500,6000,6500,7500,9500,12000,14000,15000,16000,
											7000,7500,8000,8500,9000,10000,12000,14000,16000,18000,
											8000,8500,9000,9500,10000,12000,14000,16000,18000,20000,
											9000,9500,10000,11000,13000,14500,17000,19000,20000,22000,
											13000,14500,17000,19000,20000,22000,24000,26000,28000,30000};
		isCompetition = false;
	}
	
}
