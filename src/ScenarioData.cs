/*
 * A serializable value type of four public fields, with no behaviour.
 */
using UnityEngine;

//ストーリーデータ ( data/scenarioData.csv の一行 )
[System.Serializable]
public struct ScenarioData {
	public int scenarioNo;
	public string scenarioDate;
	public string scenarioText;
	public int numOfFonts;
}
