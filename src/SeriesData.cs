/*
 * A serializable value type of one number and seven strings, with no behaviour.
 */
using UnityEngine;

//シリーズデータ ( data/seriesData.csv の一行 )
[System.Serializable]
public struct SeriesData {
	public int seriesNo;
	public string seriesNameJ;
	public string seriesNameE;
	public string DirectoryName;
	public string machieFileName;
	public string miniMachieFileName;
	public string titleFileName;
	public string backPicFileName;
}
