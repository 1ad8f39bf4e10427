/*
 * A serializable value type with thirteen public fields and no behaviour, so each copy carries one
 * item record of its own.
 */
using UnityEngine;

//アイテムデータ ( data/itemData.csv の一行 )
[System.Serializable]
public struct ItemData {
	public int itemNo;
	public int seriesNo;
	public string picFileName;
	public string itemName;
	public string itemDescription;
	public string rarelyty;
	public float posX;
	public float posY;
	public float gapX;
	public float gapY;
	public int prevItemNo;
	public int nextItemNo;
	public int shareRate;
}
