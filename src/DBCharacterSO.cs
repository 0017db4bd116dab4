/*
 * Keeps one cCharacterNewData entry per DBCharacterTQ.characterEnum value in an asset; OnValidate
 * grows the array when the enum gains values and relabels every entry after its enum value.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Database/Character")]
public class DBCharacterSO : ScriptableObject
{
	public cCharacterNewData[] mCharacterNewData = new cCharacterNewData[Enum.GetValues(typeof(DBCharacterTQ.characterEnum)).Length];

	public bool clickToValidate = false;
	public void OnValidate()
	{
		int total = Enum.GetValues(typeof(DBCharacterTQ.characterEnum)).Length;

		if (mCharacterNewData == null) { mCharacterNewData = new cCharacterNewData[total]; }

		//if we add any extra enums, update here
		if (mCharacterNewData.Length < total)
		{
			int preSizeTotal = mCharacterNewData.Length;
			Array.Resize(ref mCharacterNewData, total);
			for (int i=preSizeTotal; i<total; i++)
			{
				mCharacterNewData[i] = new cCharacterNewData();
			}
		}

		//encompases both new and added items
		for (int i = 0; i < mCharacterNewData.Length; i++)
		{
			// Null slots are skipped; every other slot takes the name and m_Enum of the value at
			// its index, so entry 3 describes enum value 3.
			if (mCharacterNewData[i] != null)
			{
				mCharacterNewData[i].name = ((DBCharacterTQ.characterEnum)i).ToString();
				mCharacterNewData[i].m_Enum = (DBCharacterTQ.characterEnum)i;
			}
		}
	}
}
