/*
 * Builds a fixed catalogue of shop entries and answers lookups against it, with each entry keyed
 * by a chapter, a category and an id. Awake creates the public items list and fills it through
 * InitializeItemDetails. GetItemByCategoryAndId then scans that list in insertion order and
 * returns the first entry whose three keys all match, or a sentinel when none does. The list is
 * the only state these methods share, so a lookup finds entries only after Awake has run. The
 * catalogue holds 140 entries: four ids in each of five categories for each of seven chapters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemData : SingletonMonoBehaviour<ShopItemData> {
	
	/// <summary>
	/// This is a value type, so every ItemDetails read from the list or returned by the lookup is a
	/// copy. Changing its fields leaves the stored entry unchanged; to update one, write a whole
	/// struct back into items at its index.
	/// </summary>
	public struct ItemDetails
	{
		/// <summary>
		/// Catalogue chapters run from 0 to 6. Together with itemCategory (0 to 4) and itemID (0 to
		/// 3) it forms the lookup key.
		/// </summary>
		public int itemChapter;
		/// <summary>
		/// This id is unique only together with itemChapter and itemCategory; each chapter and
		/// category uses ids 0 to 3.
		/// </summary>
		public int itemID;
		public int itemCategory;
		/// <summary>
		/// The constructor sets this to 0 and nothing else in this class assigns it, so every
		/// catalogue entry has type 0.
		/// </summary>
		public int itemType;
        /// <summary>
        /// Built as "item_" + chapter + "_" + category + "_" + id, so chapter 2, category 4, id 1
        /// gives "item_2_4_1".
        /// </summary>
        public string itemName;
		/// <summary>
		/// Sprite names are not unique: "cat1" and "trashcan1" appear in every chapter, so this
		/// field cannot serve as a key.
		/// </summary>
		public string itemSpriteID;
		/// <summary>
		/// Built as "desc_" + category + "_" + id with no chapter, so entries with the same
		/// category and id in different chapters share one description key. For example, "desc_1_2"
		/// serves both chapter 0 and chapter 3.
		/// </summary>
		public string itemDesc;
        /// <summary>
        /// The constructor leaves this as an empty string, and itemFormattedPrice likewise; nothing
        /// in this class assigns either one.
        /// </summary>
        public string itemProductID;
        /// <summary>
        /// Every catalogue entry sets this through an object initializer after construction. The
        /// constructor alone leaves it at 0, as in the not-found sentinel.
        /// </summary>
        public int itemPrice;
        public string itemFormattedPrice;

        /// <summary>
        /// The parameter order is chapter, id, category, then name, desc, sprite, which differs
        /// from the lookup's chapter, category, id. Swapping the two int arguments still compiles
        /// and silently files the entry under the wrong keys. Every field is assigned here, with
        /// type, product id, price and formatted price set to 0 or an empty string. An initializer
        /// such as { itemPrice = 8000 } runs after this body and overrides the default.
        /// </summary>
        public ItemDetails(int chapter, int id, int category, string name, string desc, string sprite)
		{
			itemChapter = chapter;
			itemID = id;
			itemCategory = category;
            itemName = name;
			itemSpriteID = sprite;
			itemType = 0;
            itemProductID = string.Empty;
            itemPrice = 0;
            itemFormattedPrice = string.Empty;
			itemDesc = desc;
        }
	}

    /// <summary>
    /// Filled in Awake. The field is public and mutable, so the lookup sees any entries other code
    /// adds or removes. A second call to InitializeItemDetails appends another copy of all 140
    /// entries, which the lookup never reaches because it stops at the first match.
    /// </summary>
    public List<ItemDetails> items;

	// Use this for initialization
	void Awake () {
		// Unity calls Awake when the component loads, so the catalogue is built before this
		// object's own Start. Code in another object's Awake cannot rely on the list being filled,
		// since Unity does not fix the order of Awake calls across objects.
		items = new List<ItemDetails>();
		
		// This call must come after the list is created, because InitializeItemDetails only calls
		// Add on items.
		InitializeItemDetails();
	}

    /// <summary>
    /// Linear search over all entries in insertion order, at most 140 comparisons with this
    /// catalogue. For example, (1, 2, 0) matches the entry named "item_1_2_0" with sprite
    /// "painting1" and price 8000, and the caller receives a copy of that struct.
    /// </summary>
    public ItemDetails GetItemByCategoryAndId(int chapter, int cat, int id)
    {
        // find in list
        foreach (var item in items)
        {
            // All three keys must match. The argument order here is chapter, category, id, unlike
            // the constructor's chapter, id, category.
            if (item.itemID == id && item.itemCategory == cat && item.itemChapter == chapter)
            {
                // Returns on the first match, so if the list ever holds two entries with the same
                // three keys, the later one is never returned.
                return item;
            }
        }

        // Not-found sentinel: chapter, id and category are -1, name, description and sprite are
        // "none", and the price is 0. Every catalogue id is 0 to 3, so a caller can detect a miss
        // with itemID == -1. Calls such as (7, 0, 0) or (0, 5, 0) end here.
        return new ItemDetails(-1, -1, -1, "none", "none", "none");
    }

	/// <summary>
	/// Appends the catalogue in chapter order 0 to 6, with categories 0 to 4 and ids 0 to 3 inside
	/// each chapter. The chapter and category locals are reassigned before each block and read by
	/// every Add in it. A block inserted or moved without setting them first inherits the previous
	/// block's keys. The method only adds, so running it twice duplicates every entry.
	/// </summary>
	public void InitializeItemDetails()
	{
        // Both locals start at 0 for the first block. Each later chapter block sets chapter and
        // also resets category to 0.
        int chapter = 0;
        int category = 0;

        // Every Add follows one pattern: the id as the second argument, then name and description
        // strings built from the current locals with the id written as a literal suffix, then a
        // sprite name, then itemPrice in the initializer. The id argument and the suffix must
        // agree; here id 0 gives name "item_0_0_0" and description "desc_0_0".
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "lantern1") {itemPrice=8000});
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "lantern2") {itemPrice=10000});
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "lantern3") {itemPrice=14000});
        // In every group, ids 0 to 2 have prices in the thousands that rise with the id, while id
        // 3 has a price from 1 to 20. Here the prices are 8000, 10000, 14000 and then 2.
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "lantern4") { itemPrice = 2 });

        category = 1;

        // Category 1 uses "fan" sprites for chapters 0 to 2 and "ac" sprites for chapters 3 to 6.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "fan1") { itemPrice = 5000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "fan2") { itemPrice = 7000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "fan3") { itemPrice = 12000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "fan4") { itemPrice = 2 });

        category = 2;

        // Category 2 uses a different sprite family in each chapter: bookshelves, painting,
        // aquarium, poster, jukebox, fountain and tv for chapters 0 to 6.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "bookshelves1") { itemPrice = 7000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "bookshelves2") { itemPrice = 12000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "bookshelves3") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "bookshelves4") { itemPrice = 2 });

        category = 3;

        // Categories 3 and 4 use the sprite names "cat" and "trashcan" in every chapter; only the
        // prices change from chapter to chapter.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "cat1") { itemPrice = 5000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "cat2") { itemPrice = 7000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "cat3") { itemPrice = 10000 });
        // This price of 1, shared with the category 4 id 3 entry below, is the lowest price in the
        // catalogue.
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "cat4") { itemPrice = 1 });

        category = 4;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "trashcan1") { itemPrice = 5000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "trashcan2") { itemPrice = 7000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "trashcan3") { itemPrice = 10000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "trashcan4") { itemPrice = 1 });

        // Setting chapter alone is not enough. Category must be reset to 0 on the next line, or
        // this block would be filed under the category 4 left over from chapter 0.
        chapter = 1;
        category = 0;

        // Prices for the same category and id rise with the chapter. Category 0 id 0 goes 8000,
        // 12000, 14000, 16000, 20000, 22000, 25000 across chapters 0 to 6.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "lamp1") { itemPrice = 12000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "lamp2") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "lamp3") { itemPrice = 22000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "lamp4") { itemPrice = 6 });

        category = 1;

        // These reuse chapter 0's sprite names "fan1" to "fan4" at higher prices, so only
        // itemChapter and the generated name tell the two sets of entries apart.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "fan1") { itemPrice = 7000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "fan2") { itemPrice = 12000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "fan3") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "fan4") { itemPrice = 4 });

        category = 2;

        // The name for this entry is "item_1_2_0" and the description key is "desc_2_0", the same
        // description key as chapter 0's "bookshelves1" entry.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "painting1") { itemPrice = 8000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "painting2") { itemPrice = 13000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "painting3") { itemPrice = 18000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "painting4") { itemPrice = 4 });

        category = 3;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "cat1") { itemPrice = 7000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "cat2") { itemPrice = 9000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "cat3") { itemPrice = 12000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "cat4") { itemPrice = 3 });

        category = 4;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "trashcan1") { itemPrice = 7000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "trashcan2") { itemPrice = 9000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "trashcan3") { itemPrice = 12000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "trashcan4") { itemPrice = 3 });

        // Same reset as for chapter 1: category returns to 0 so the five category blocks below get
        // keys 0 to 4.
        chapter = 2;
        category = 0;

        // From this chapter on, category 0 uses "ambient_lamp" sprites, and the first number in
        // each name is the chapter plus one. Chapter 2 therefore uses "ambient_lamp_3_1" to
        // "ambient_lamp_3_4".
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ambient_lamp_3_1") { itemPrice = 14000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ambient_lamp_3_2") { itemPrice = 19000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ambient_lamp_3_3") { itemPrice = 24000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ambient_lamp_3_4") { itemPrice = 8 });

        category = 1;

        // This is the last chapter whose category 1 uses the "fan" sprites.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "fan1") { itemPrice = 9000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "fan2") { itemPrice = 14000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "fan3") { itemPrice = 19000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "fan4") { itemPrice = 6 });

        category = 2;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "aquarium1") { itemPrice = 9000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "aquarium2") { itemPrice = 14000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "aquarium3") { itemPrice = 19000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "aquarium4") { itemPrice = 6 });

        category = 3;
        
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "cat1") { itemPrice = 9000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "cat2") { itemPrice = 11000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "cat3") { itemPrice = 14000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "cat4") { itemPrice = 4 });

        category = 4;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "trashcan1") { itemPrice = 9000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "trashcan2") { itemPrice = 11000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "trashcan3") { itemPrice = 14000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "trashcan4") { itemPrice = 4 });

        chapter = 3;
        category = 0;

        // Chapter 3 keeps the chapter-plus-one numbering with "ambient_lamp_4_1" to
        // "ambient_lamp_4_4".
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ambient_lamp_4_1") { itemPrice = 16000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ambient_lamp_4_2") { itemPrice = 21000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ambient_lamp_4_3") { itemPrice = 26000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ambient_lamp_4_4") { itemPrice = 10 });

        category = 1;

        // From this chapter through chapter 6, category 1 uses "ac1" to "ac4".
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ac1") { itemPrice = 11000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ac2") { itemPrice = 16000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ac3") { itemPrice = 21000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ac4") { itemPrice = 8 });

        category = 2;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "poster1") { itemPrice = 10000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "poster2") { itemPrice = 15000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "poster3") { itemPrice = 20000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "poster4") { itemPrice = 8 });

        category = 3;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "cat1") { itemPrice = 11000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "cat2") { itemPrice = 13000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "cat3") { itemPrice = 16000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "cat4") { itemPrice = 5 });

        category = 4;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "trashcan1") { itemPrice = 11000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "trashcan2") { itemPrice = 13000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "trashcan3") { itemPrice = 16000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "trashcan4") { itemPrice = 5 });

        chapter = 4;
        category = 0;

        // Lookup example: (4, 0, 3) returns the entry named "item_4_0_3" with sprite
        // "ambient_lamp_5_4" and price 15.
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ambient_lamp_5_1") { itemPrice = 20000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ambient_lamp_5_2") { itemPrice = 25000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ambient_lamp_5_3") { itemPrice = 30000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ambient_lamp_5_4") { itemPrice = 15 });

        category = 1;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ac1") { itemPrice = 13000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ac2") { itemPrice = 18000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ac3") { itemPrice = 23000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ac4") { itemPrice = 10 });

        category = 2;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "jukebox1") { itemPrice = 11000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "jukebox2") { itemPrice = 16000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "jukebox3") { itemPrice = 21000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "jukebox4") { itemPrice = 10 });

        category = 3;
        
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "cat1") { itemPrice = 13000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "cat2") { itemPrice = 15000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "cat3") { itemPrice = 18000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "cat4") { itemPrice = 6 });

        category = 4;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "trashcan1") { itemPrice = 13000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "trashcan2") { itemPrice = 15000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "trashcan3") { itemPrice = 18000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "trashcan4") { itemPrice = 6 });

        chapter = 5;
        category = 0;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ambient_lamp_6_1") { itemPrice = 22000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ambient_lamp_6_2") { itemPrice = 28000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ambient_lamp_6_3") { itemPrice = 33000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ambient_lamp_6_4") { itemPrice = 18 });

        category = 1;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ac1") { itemPrice = 15000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ac2") { itemPrice = 20000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ac3") { itemPrice = 25000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ac4") { itemPrice = 11 });

        category = 2;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "fountain1") { itemPrice = 13000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "fountain2") { itemPrice = 18000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "fountain3") { itemPrice = 23000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "fountain4") { itemPrice = 11 });

        category = 3;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "cat1") { itemPrice = 15000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "cat2") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "cat3") { itemPrice = 21000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "cat4") { itemPrice = 7 });

        category = 4;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "trashcan1") { itemPrice = 15000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "trashcan2") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "trashcan3") { itemPrice = 20000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "trashcan4") { itemPrice = 8 });

        // This is the highest chapter in the catalogue, so a lookup with chapter 7 or above
        // returns the sentinel.
        chapter = 6;
        category = 0;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ambient_lamp_7_1") { itemPrice = 25000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ambient_lamp_7_2") { itemPrice = 30000 });
        // At 35000, this is the highest price in the catalogue.
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ambient_lamp_7_3") { itemPrice = 35000 });
        // At 20, this is the highest price among the id 3 entries.
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ambient_lamp_7_4") { itemPrice = 20 });

        category = 1;
        
        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "ac1") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "ac2") { itemPrice = 22000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "ac3") { itemPrice = 27000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "ac4") { itemPrice = 12 });

        category = 2;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "tv1") { itemPrice = 15000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "tv2") { itemPrice = 20000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "tv3") { itemPrice = 25000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "tv4") { itemPrice = 12 });

        category = 3;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "cat1") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "cat2") { itemPrice = 20000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "cat3") { itemPrice = 23000 });
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "cat4") { itemPrice = 8 });

        category = 4;

        items.Add(new ItemDetails(chapter, 0, category, "item_" + chapter + "_" + category + "_0", "desc_" + category + "_0", "trashcan1") { itemPrice = 17000 });
        items.Add(new ItemDetails(chapter, 1, category, "item_" + chapter + "_" + category + "_1", "desc_" + category + "_1", "trashcan2") { itemPrice = 20000 });
        items.Add(new ItemDetails(chapter, 2, category, "item_" + chapter + "_" + category + "_2", "desc_" + category + "_2", "trashcan3") { itemPrice = 22000 });
        // This is the 140th and final entry, so items.Count is 140 after Awake and the last index
        // is 139.
        items.Add(new ItemDetails(chapter, 3, category, "item_" + chapter + "_" + category + "_3", "desc_" + category + "_3", "trashcan4") { itemPrice = 10 });
    }
}
