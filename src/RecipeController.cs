/*
 * Builds the game's fixed recipe, ingredient, drink and bowl tables as public arrays on a
 * singleton, all filled once in AwakeSingleton and then read by index elsewhere. Several tables
 * run in parallel: recipeArray, recipeNameArray and ramenRevenueArray share recipe indices,
 * drinkNameArray and drinkRevenueArray share drink indices, and the per-chapter tables share
 * chapter indices 0–6. availableRamenArray links each chapter to recipe indices, and each recipe
 * string is as long as the ingredient count.
 */
using UnityEngine;

public class RecipeController : SingletonMonoBehaviour<RecipeController> {
	// CHANGING ARRAYS REQUIRES INITIALIZING THOSE ARRAYS FIRST
	public const int NUMOFINGREDIENTS = 15; // 0 - 14
	/// <summary>
	/// NUMOFRECIPES sizes three parallel recipe tables and NUMOFCHAPTERS four per-chapter tables,
	/// so raising either leaves the new slots null or zero until each matching initializer fills
	/// them.
	/// </summary>
	public const int NUMOFRECIPES = 30;
	public const int NUMOFDRINKS = 7;
	public const int NUMOFCHAPTERS = 7;


	// NOTE: we need this because ingredientArray must be initialized first,
	// and awake doesn't work on non single mono behaviour classes
	void AwakeSingleton(){
		// None of these initializers reads another table, so their order among themselves does not
		// matter; all must finish before other code indexes the public arrays, which stay null
		// until then.
		initializeIngredientList();
		initializeDrinkNameArray();
		initializeIngredientArray();
		initializeRecipeArray();
		initializeRecipeNameArray();
		initializeBowlSizeArray();
		initializeRamenRevenueArray();
		initializeDrinkRevenueArray();
		initializeIngredientPriceArray();
		initializeAvailableRamenArray();
		initializeBowlOffsetY();
		initializeBowlScale();
	}
	
	void initializeIngredientList(){
		// One row per chapter, nine ints each; the first six positions hold values within
		// ingredientArray's 0–14 range or -1, and the last three hold 0 or -1.
		ingredientList = new int[NUMOFCHAPTERS][];
		ingredientList[0] = new int[]{0,1,5,-1,-1,-1,-1,0,-1}; //small
		ingredientList[1] = new int[]{0,1,5,7,-1,-1,0,0,-1}; //medium
		ingredientList[2] = new int[]{0,2,7,8,4,-1,0,0,0}; //large
		ingredientList[3] = new int[]{0,2,5,8,4,6,0,0,0}; //xl
		ingredientList[4] = new int[]{0,3,5,8,4,6,0,0,0}; // chasu
		ingredientList[5] = new int[]{0,2,7,8,4,9,0,0,0}; // prawn
		ingredientList[6] = new int[]{0,1,5,7,11,10,0,0,0}; // food wars
	}
	
	void initializeIngredientArray(){
		// Fifteen entries, one per NUMOFINGREDIENTS slot; indices 12–14 cost nothing in
		// ingredientPriceArray.
		ingredientArray = new string[NUMOFINGREDIENTS];
		ingredientArray[0] = "Noodle";
		ingredientArray[1] = "Beef";
		ingredientArray[2] = "Kobe";
		ingredientArray[3] = "Pork"; // Chasu
		ingredientArray[4] = "Nori";
		ingredientArray[5] = "Egg";
		ingredientArray[6] = "Shrimp";
		ingredientArray[7] = "Veggie";
		ingredientArray[8] = "Naruto";
		ingredientArray[9] = "Prawn";
		ingredientArray[10] = "Chicken";
		ingredientArray[11] = "Burger";
		ingredientArray[12] = "Shio";
		ingredientArray[13] = "Shoyu";
		ingredientArray[14] = "Spicy";
	}
	
	void initializeIngredientPriceArray(){
		// Prices are ints indexed like ingredientArray, so Kobe at index 2 costs 500 and Veggie at
		// index 7 costs 100.
		ingredientPriceArray = new int[NUMOFINGREDIENTS];
		ingredientPriceArray[0] = 200;
		ingredientPriceArray[1] = 400;
		ingredientPriceArray[2] = 500;
		ingredientPriceArray[3] = 600;
		ingredientPriceArray[4] = 150;
		ingredientPriceArray[5] = 200;
		ingredientPriceArray[6] = 300;
		ingredientPriceArray[7] = 100;
		ingredientPriceArray[8] = 200;
		ingredientPriceArray[9] = 500;
		ingredientPriceArray[10] = 400;
		ingredientPriceArray[11] = 500;
		ingredientPriceArray[12] = 0;
		ingredientPriceArray[13] = 0;
		ingredientPriceArray[14] = 0;
	}
	
	void initializeRecipeArray(){
		// Every string is fifteen digit characters, matching NUMOFINGREDIENTS; index 0 is all
		// zeros, and every later recipe starts with '1' and has exactly one '1' among its last
		// three characters, so recipe 1 ends in '100' and recipe 4 in '010'.
		recipeArray = new string[NUMOFRECIPES];
		recipeArray[0] = "000000000000000"; //go-cha-may-ka-sum
		recipeArray[1] = "120000000000100"; //gan-ko
		recipeArray[2] = "100002000000100"; //ivan
		recipeArray[3] = "110002000000100"; //futaba
		recipeArray[4] = "100002010000010"; //en-noodle
		recipeArray[5] = "110000010000010"; //dokkan
		recipeArray[6] = "120001010000010"; //matador
		recipeArray[7] = "102000000000100"; //nagi
		recipeArray[8] = "102000010000100"; //fuji-may-ru
		recipeArray[9] = "101000012000010"; //sengoku
		recipeArray[10] = "101010011000010"; //bario
		recipeArray[11] = "101010002000001"; //rashohon
		recipeArray[12] = "102020000000001"; //kikanbo
		recipeArray[13] = "101001002000100"; //afuri
		recipeArray[14] = "101011101000100"; //king_kong
		recipeArray[15] = "101001101000010"; //fuunji
		recipeArray[16] = "101010101000010"; //tetsu-kobe
		recipeArray[17] = "101011100000010"; //kururi-kobe
		recipeArray[18] = "100111001000001"; //inosho
		recipeArray[19] = "100111101000001"; //clear_is_true
		recipeArray[20] = "100101101000010"; //oyaji-soba
		recipeArray[21] = "100110101000010"; //kururi
		recipeArray[22] = "100111001000100"; //shio-tonkotsu
		recipeArray[23] = "100210001000100"; //yukiteru-chasu
		
		recipeArray[24] = "100000000400001"; //prawn noodle
		recipeArray[25] = "101000020100001"; //mee siam
		recipeArray[26] = "102000020000001"; //bee-cheng-hiang
		recipeArray[27] = "100000000040010"; //fusion fried chicken
		recipeArray[28] = "100000000022001"; // spicy combo
		recipeArray[29] = "100000020002100"; // burger
		
	}
	
	void initializeRecipeNameArray(){
		// Indexed in step with recipeArray, so index 0 stays the all-zero 'empty' entry and a new
		// recipe must go in at the same index here.
		recipeNameArray = new string[NUMOFRECIPES];
		recipeNameArray[0] = "empty"; //go-cha-may-ka-sum
		recipeNameArray[1] = "ganko_beef"; //gan-ko
		recipeNameArray[2] = "ivan_egg"; //ivan
		recipeNameArray[3] = "futaba_beef"; //futaba
		recipeNameArray[4] = "en_ajitama"; //en-noodle
		recipeNameArray[5] = "dokkan_beef"; //dokkan
		recipeNameArray[6] = "matador_beef"; //matador
		recipeNameArray[7] = "nagi_golden_chai"; //nagi
		recipeNameArray[8] = "fujimaru_kobe"; //fuji-may-ru
		recipeNameArray[9] = "sengoku_jiman"; //sengoku
		recipeNameArray[10] = "bario_kobe"; //bario
		recipeNameArray[11] = "spicy_rashohon_kobe"; //rashohon
		recipeNameArray[12] = "kikanbo"; //kikanbo
		recipeNameArray[13] = "afuri"; //afuri
		recipeNameArray[14] = "kingkong"; //king_kong
		recipeNameArray[15] = "fuunji"; //fuunji
		recipeNameArray[16] = "tetsu_kobe"; //tetsu-kobe
		recipeNameArray[17] = "kururi_kobe"; //kururi-kobe
		recipeNameArray[18] = "spicy_inosho"; //inosho
		recipeNameArray[19] = "tetsu_chasu"; //clear_is_true
		recipeNameArray[20] = "oyaji"; //oyaji-soba
		recipeNameArray[21] = "kururi"; //kururi
		recipeNameArray[22] = "shio_tonkotsu"; //shio-tonkotsu
		recipeNameArray[23] = "yukitei_chasu"; //yukiteru-chasu
		
		recipeNameArray[24] = "prawn_noodle";
		recipeNameArray[25] = "mee_siam";
		recipeNameArray[26] = "bee_cheng_hiang";
		recipeNameArray[27] = "fusion_fried_chicken";
		recipeNameArray[28] = "spicy_combo";
		recipeNameArray[29] = "burger";
	}
	
	void initializeRamenRevenueArray(){
		// Revenue per recipe index; the empty recipe 0 earns 0, and the highest value, 650,
		// belongs to recipes 19 and 29.
		ramenRevenueArray = new float[NUMOFRECIPES];
		ramenRevenueArray[0] = 0f;
		ramenRevenueArray[1] = 250.0f;
		ramenRevenueArray[2] = 200.0f;
		ramenRevenueArray[3] = 280.0f;
		ramenRevenueArray[4] = 230.0f;
		ramenRevenueArray[5] = 280.0f;
		ramenRevenueArray[6] = 300.0f;
		ramenRevenueArray[7] = 300.0f;
		ramenRevenueArray[8] = 350.0f;
		ramenRevenueArray[9] = 400.0f;
		ramenRevenueArray[10] = 450.0f;
		ramenRevenueArray[11] = 400.0f;
		ramenRevenueArray[12] = 350.0f;
		ramenRevenueArray[13] = 450.0f;
		ramenRevenueArray[14] = 600.0f;
		ramenRevenueArray[15] = 550.0f;
		ramenRevenueArray[16] = 550.0f;
		ramenRevenueArray[17] = 550.0f;
		ramenRevenueArray[18] = 550.0f;
		ramenRevenueArray[19] = 650.0f;
		ramenRevenueArray[20] = 600.0f;
		ramenRevenueArray[21] = 600.0f;
		ramenRevenueArray[22] = 600.0f;
		ramenRevenueArray[23] = 500.0f;
		
		ramenRevenueArray[24] = 500.0f;
		ramenRevenueArray[25] = 550.0f;
		ramenRevenueArray[26] = 550.0f;
		ramenRevenueArray[27] = 550.0f;
		ramenRevenueArray[28] = 600.0f;
		ramenRevenueArray[29] = 650.0f;
	}
	
	void initializeDrinkNameArray(){
		// Seven names given inline, matching NUMOFDRINKS by count rather than by construction, and
		// read in step with drinkRevenueArray.
		drinkNameArray = new string[]{"ocha", "coffee", "coke", "sake", "orange_juice", "milkshake", "kakigori"};
	}
	
	void initializeDrinkRevenueArray(){
		// Drink 0, ocha, earns nothing; the rest range from 100 up to 250 for kakigori.
		drinkRevenueArray = new float[NUMOFDRINKS];
		drinkRevenueArray[0] = 0.0f;
		drinkRevenueArray[1] = 100.0f;
		drinkRevenueArray[2] = 100.0f;
		drinkRevenueArray[3] = 150.0f;
		drinkRevenueArray[4] = 150.0f;
		drinkRevenueArray[5] = 220.0f;
		drinkRevenueArray[6] = 250.0f;
	}
	
	void initializeBowlSizeArray(){
		// Holds only three sizes and is not tied to any constant, while the per-chapter bowl
		// tables below have seven entries.
		bowlSizeArray = new string[]{"small", "medium", "large"};
	}
	
	void initializeAvailableRamenArray(){
		// Recipe indices each chapter may serve; 0 never appears, chapter 5 reuses chapter 2's six
		// recipes plus 24–26, and chapter 6 reuses chapter 1's six plus 27–29.
		availableRamenArray = new int[NUMOFCHAPTERS][];
		availableRamenArray[0] = new int[]{1,2,3};
		availableRamenArray[1] = new int[]{1,2,3,4,5,6};
		availableRamenArray[2] = new int[]{7,8,9,10,11,12};
		availableRamenArray[3] = new int[]{11,12,13,14,15,16,17};
		availableRamenArray[4] = new int[]{18,19,20,21,22,23};
		availableRamenArray[5] = new int[]{7,8,9,10,11,12,24,25,26};
		availableRamenArray[6] = new int[]{1,2,3,4,5,6,27,28,29};
	}
	
	void initializeBowlOffsetY(){
		// Per-chapter offsets fall by 2.25 each chapter, from 45 at chapter 0 to 36 at chapter 4,
		// then stay at 36.
		bowlOffsetY = new float[NUMOFCHAPTERS];
		bowlOffsetY[0] = 45.0f; // small bowl
		bowlOffsetY[1] = 42.75f; // medium bowl
		bowlOffsetY[2] = 40.50f; // medium bowl
		bowlOffsetY[3] = 38.25f; // large bowl
		bowlOffsetY[4] = 36.00f; // extra large bowl
		bowlOffsetY[5] = 36.00f; // extra large bowl
		bowlOffsetY[6] = 36.00f; // extra large bowl
	}
	
	
	void initializeBowlScale(){
		// Scale falls by 0.0175 per chapter, from 0.35 to 0.28 by chapter 4, in step with
		// bowlOffsetY, so both keep their last value for chapters 4–6.
		bowlScale = new float[NUMOFCHAPTERS];
		bowlScale[0] = 0.35f; // small bowl
		bowlScale[1] = 0.3325f; // medium bowl
		bowlScale[2] = 0.3150f; // medium bowl
		bowlScale[3] = 0.2975f; // large bowl
		bowlScale[4] = 0.28f; // extra large bowl
		bowlScale[5] = 0.28f; // extra large bowl
		bowlScale[6] = 0.28f; // extra large bowl
	}
	
	/// <summary>
	/// Public so other scripts read them directly; all are null until AwakeSingleton runs, and the
	/// initializers above set their lengths.
	/// </summary>
	public int[][] ingredientList;
	public string[] ingredientArray;
	public string[] recipeArray;
	public string[] recipeNameArray;
	public string[] drinkNameArray;
	public string[] bowlSizeArray;
	public float[] ramenRevenueArray;
	public float[] drinkRevenueArray;
	public int[] ingredientPriceArray;
	public int[][] availableRamenArray;
	public float[] bowlOffsetY;
	public float[] bowlScale;
	
}
