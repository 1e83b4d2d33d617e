/*
 * Takes a level, runs a fixed sequence of update passes over it in place, and serializes levels to
 * compact JSON text. Integration_DataUpLoad stores the level in the level field first. Every pass
 * and boss-probability helper then reads and writes that field, so it must be set before any of
 * them run. FixDataCustomSerialize does not use that field and works only on the level it is
 * given.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

using PriveLio.Diagnostics;
using PriveLio.Serialization;

public class CustomSerialize : MonoBehaviour {

	/// <summary>
	/// Shared by all passes; it is null until CustomLevelLoad runs, so the helpers below would
	/// throw if called first.
	/// </summary>
	Data.Level level;

	List<LECell> cells = new List<LECell>();
	List<LEItem> tools = new List<LEItem>();

	void Start () {
	}

	void Update () {
	}

	void CustomLevelLoad(Data.Level _level)
	{
		// A null level fails the assert here rather than in a later pass.
		Debugger.Assert(_level != null);
		level = _level;
	}

	public string FixDataCustomSerialize(Data.Level lv)
	{
		return FixedDataFormatUpdate(lv);
	}

	/// <summary>
	/// The passes run in this order on the same object, and the returned value is the instance that
	/// was passed in, not a copy.
	/// </summary>
	public Data.Level Integration_DataUpLoad(Data.Level _level)
	{
		CustomLevelLoad(_level);
		Common_DataUpdate();
		Jewel_DataUpdate();
		Fruits_DataUpdate();

		lollipop_DataUpdate();
		return level;
	}



	private void Common_DataUpdate()
	{
		
	}






	/// <summary>
	/// 젤리업데이트
	/// </summary>
	private void Jewel_DataUpdate()
	{
	}


	private void Fruits_DataUpdate()
	{
	}



	/// <summary>
	/// Sets only slot 1 of bossAttackProbability from the attack type. Both Type branches give the
	/// same table, e.g. MYSTERY_HAT gives 20 and LINE_BOMB gives 2, and any unlisted type gives 0.
	/// The array must already hold at least two entries.
	/// </summary>
	private void IntergrationBossAttackProbabiltyIndex(int Type, BOSS_ATTACK_TYPE bossType)
	{
		if (Type == 1)//Base A
		{
			switch (bossType)
			{
				case BOSS_ATTACK_TYPE.LINE_BOMB :
					level.bossAttackProbability[1] = 2;
					break;	
				case BOSS_ATTACK_TYPE.DOUNUT :
					level.bossAttackProbability[1] = 15;
					break;
				case BOSS_ATTACK_TYPE.CAGE :
					level.bossAttackProbability[1] = 9;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_1 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_2 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_3 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_4 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_5 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_6 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.MYSTERY_HAT :
					level.bossAttackProbability[1] = 20;
					break;
				case BOSS_ATTACK_TYPE.MOVE_BOMB :
					level.bossAttackProbability[1] = 14;
					break;
				default :
					level.bossAttackProbability[1] = 0;
					break;
			}
		}
		else//후보군2 - B20190131
		{
			switch (bossType)
			{
				case BOSS_ATTACK_TYPE.LINE_BOMB :
					level.bossAttackProbability[1] = 2;
					break;	
				case BOSS_ATTACK_TYPE.DOUNUT :
					level.bossAttackProbability[1] = 15;
					break;
				case BOSS_ATTACK_TYPE.CAGE :
					level.bossAttackProbability[1] = 9;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_1 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_2 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_3 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_4 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_5 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_6 :
					level.bossAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.MYSTERY_HAT :
					level.bossAttackProbability[1] = 20;
					break;
				case BOSS_ATTACK_TYPE.MOVE_BOMB :
					level.bossAttackProbability[1] = 14;
					break;
				default :
					level.bossAttackProbability[1] = 0;
					break;
			}
		}
	}

	/// <summary>
	/// Same table as above, written to slot 1 of bossAngryAttackProbability instead.
	/// </summary>
	private void IntergrationBossAngryAttackProbabilityProbabiltyIndex(int Type, BOSS_ATTACK_TYPE bossType)
	{
		if (Type == 1)//Base A
		{
			switch (bossType)
			{
				case BOSS_ATTACK_TYPE.LINE_BOMB :
					level.bossAngryAttackProbability[1] = 2;
					break;	
				case BOSS_ATTACK_TYPE.DOUNUT :
					level.bossAngryAttackProbability[1] = 15;
					break;
				case BOSS_ATTACK_TYPE.CAGE :
					level.bossAngryAttackProbability[1] = 9;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_1 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_2 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_3 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_4 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_5 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_6 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.MYSTERY_HAT :
					level.bossAngryAttackProbability[1] = 20;
					break;
				case BOSS_ATTACK_TYPE.MOVE_BOMB :
					level.bossAngryAttackProbability[1] = 14;
					break;
				default :
					level.bossAngryAttackProbability[1] = 0;
					break;
			}
		}
		else//후보군2 - B20190131
		{
			switch (bossType)
			{
				case BOSS_ATTACK_TYPE.LINE_BOMB :
					level.bossAngryAttackProbability[1] = 2;
					break;	
				case BOSS_ATTACK_TYPE.DOUNUT :
					level.bossAngryAttackProbability[1] = 15;
					break;
				case BOSS_ATTACK_TYPE.CAGE :
					level.bossAngryAttackProbability[1] = 9;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_1 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_2 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_3 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_4 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_5 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.PANCAKE_6 :
					level.bossAngryAttackProbability[1] = 6;
					break;
				case BOSS_ATTACK_TYPE.MYSTERY_HAT :
					level.bossAngryAttackProbability[1] = 20;
					break;
				case BOSS_ATTACK_TYPE.MOVE_BOMB :
					level.bossAngryAttackProbability[1] = 14;
					break;
				default :
					level.bossAngryAttackProbability[1] = 0;
					break;
			}
		}
	}




	/// <summary>
	/// 룰리팝업데이트
	/// </summary>
	private void lollipop_DataUpdate()
	{		
	}



	/// <summary>
	/// Mirrors a cell index vertically on a 9 by 9 row-major grid: index 10 is column 1, row 1, and
	/// maps to 1 + 9 * (8 - 1) = 64. Only indices 0 to 80 map back onto the grid.
	/// </summary>
	public static int ConvertFlipYIndex(int index)
	{
		Point P = new Point(index % GameManager.WIDTH, index / GameManager.WIDTH);
		return (P.x + GameManager.WIDTH * (8 - P.y));
	}


	void SetEditorConditions()
	{

	}


	/// <summary>
	/// The replaced text is the two-character escapes backslash-n and backslash-t, so newlines and
	/// tabs inside string values vanish: a value serialized as "a\nb" becomes "ab". Whitespace
	/// outside strings is untouched.
	/// </summary>
	string FixedDataFormatUpdate(Data.Level lv)
	{
		string jsonData =  JsonWriter.Serialize(lv);
		jsonData = jsonData.Replace("\\n",string.Empty);
		jsonData = jsonData.Replace("\\t",string.Empty);
		return jsonData;
	}


}
