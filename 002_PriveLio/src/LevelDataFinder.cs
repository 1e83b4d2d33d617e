/*
 * Shows four buttons that batch-process level files 1.txt to FileCnt.txt under fromTextPath, each
 * parsed as Data.Level JSON. One button remaps each level's blockSpreaderGeneratePiece through
 * IntegrationIndex_Piece, which Start fills, and writes the changed levels to toTextPath. Another
 * collects every level's Index into one file. The last two only log the numbers of files that lack
 * hardProbability or have an empty specificBlockGenerate.
 */
using UnityEngine;
using System.IO;
using JsonFx.Json;
using System.Collections.Generic;
using System;
using PriveLio.Diagnostics;



public class LevelDataFinder : MonoBehaviour {

	public int FileCnt;
	public string toTextPath = "Assets/Data/text/Convert/A/split";
	public string fromTextPath = "Assets/Data/text/A/split";

	public Dictionary<int,int> IntegrationIndex_Panel = new Dictionary<int,int>();
	public Dictionary<int,int> IntegrationIndex_Piece = new Dictionary<int,int>();



	void Start () {
		SetIntegrationIdx_Piece();
	}

	private void SetIntegrationIdx_Piece()
	{
		// Maps an old piece id to a new one, e.g. 9 becomes 19; Add throws if this runs twice on
		// the same instance.
		IntegrationIndex_Piece.Add(7, 14);
		IntegrationIndex_Piece.Add(8, 15);
		IntegrationIndex_Piece.Add(9, 19);
		IntegrationIndex_Piece.Add(11, 21);
		IntegrationIndex_Piece.Add(15, 5);
		IntegrationIndex_Piece.Add(22, 27);						
		IntegrationIndex_Piece.Add(23, 28);	
		IntegrationIndex_Piece.Add(24, 29);		
	
	}

	/// <summary>
	/// Looks the current piece up in the table: 15 becomes 5 and the method returns true. An
	/// unmapped piece is logged, left as is, and returns false. fileNumber is the file number and is used
	/// only in the log.
	/// </summary>
	private bool ChgIntegrationIndex(Data.Level level, int fileNumber)
	{
		int targetIntegrationIndex = 0;

		bool CheckReturn = false;

		CheckReturn = IntegrationIndex_Piece.TryGetValue(level.blockSpreaderGeneratePiece, out targetIntegrationIndex);
	
		if (CheckReturn)
		{
			int oldIntegrationIndex = level.blockSpreaderGeneratePiece;
			level.blockSpreaderGeneratePiece = targetIntegrationIndex;
			Debug.Log("Success Piece_Chg - Pos :" + fileNumber +  " Old_idx :" + oldIntegrationIndex + " New_idx :"+ targetIntegrationIndex);
		}
		else
		{
			Debug.Log("NOT Find Piece_index :" + level.blockSpreaderGeneratePiece  + " Index pos:");
		}


		return CheckReturn;	//일치정보 부재시 false
	}




	public void Convertor()
	{
		// Files are numbered from 1, so a FileCnt of 0 processes nothing. A missing input file or
		// output folder throws and ends the run at that file.
		for (int i = 1; i <= FileCnt; ++i)
		{
			string from = string.Format("{0}/{1}.txt", fromTextPath, i);
			string to	= string.Format("{0}/{1}.txt", toTextPath,	 i);
			
			Data.Level level = JsonReader.Deserialize<Data.Level>(File.ReadAllText(from));
			
			if (null != level)
			{						

				bool CheckSucess= ChgIntegrationIndex(level, i);
						
				// Only levels whose piece was remapped are written, so the output folder holds
				// just the converted files.
				if (CheckSucess)
				{				
					string WriteText = FixedDataFormatUpdate(level);
					File.WriteAllText(to, WriteText);
				}

			}

		}		

	}


//------------------------------------------------------------------^^		
	private void Finder_IndexNum()
	{
		int idx_Index = 0;
		int idx_Piece = 0;

		string FinderText;

		FinderText = "Finder_Index :";

		string to	= string.Format("{0}/{1}.txt", toTextPath,	 "Finder_Index");
		
		for (int i = 1; i <= FileCnt; ++i)
		{
			string from = string.Format("{0}/{1}.txt", fromTextPath, i);

			
			Data.Level level = JsonReader.Deserialize<Data.Level>(File.ReadAllText(from));
			
			if (null != level)
			{	


				// Builds text such as "Finder_Index :3 , 7 , " and overwrites Finder_Index.txt in
				// toTextPath with it.
				FinderText += level.Index +" , ";			
					

			}





			
		

		}		
		File.WriteAllText(to, FinderText);

	}

//------------------------------------------------------------------

	private bool HasHardProbability(Data.Level level, int fileNumber)
	{
		int targetIntegrationIndex = 0;
		bool CheckReturn = false;

		// Only checks for null; the level is not changed whatever the result.
		if (level.hardProbability == null)
		{
			CheckReturn = false;
		}
		else
		{
			CheckReturn = true;
		}
		
		if (CheckReturn == true)
		{
		
		}
		else
		{
			Debug.Log("NOT HardProbability : Level_Name :" + fileNumber + ".txt");
		}
		return CheckReturn;	//일치정보 부재시 false
	}

	private void Finder_EmptyHardProbability()
	{

		
		// Reads and logs only; no file is written.
		for (int i = 1; i <= FileCnt; ++i)
		{
			string from = string.Format("{0}/{1}.txt", fromTextPath, i);
			string to	= string.Format("{0}/{1}.txt", toTextPath,	 i);
			
			Data.Level level = JsonReader.Deserialize<Data.Level>(File.ReadAllText(from));
			
			if (null != level)
			{	

				HasHardProbability(level, i);

			}

		}
	}
//------------------------------------------------------------------
	private bool FindEmptySpecificBlockProbability(Data.Level level, int fileNumber)
	{
		int targetIntegrationIndex = 0;
		bool CheckReturn = false;

		// Returns true for a missing array or one with entries; only an array that exists with
		// zero rows is logged and returns false.
		if (level.specificBlockGenerate == null)
		{
			CheckReturn = true;
		}
		else
		{
			if (level.specificBlockGenerate.GetLength(0)>0)
			{
				CheckReturn = true;			
			}
			else
			{
				CheckReturn = false;
			}

				
		}
		
		if (CheckReturn == true)
		{
		}
		else
		{
			Debug.Log("NOT EmptySpecificBlockProbability : Level_Name :" + fileNumber + ".txt");
		}

		
		return CheckReturn;	//일치정보 부재시 false
	}	
	private void Finder_EmptySpecificBlockGen()
	{

		
		for (int i = 1; i <= FileCnt; ++i)
		{
			string from = string.Format("{0}/{1}.txt", fromTextPath, i);
			string to	= string.Format("{0}/{1}.txt", toTextPath,	 i);
			
			Data.Level level = JsonReader.Deserialize<Data.Level>(File.ReadAllText(from));
			
			if (null != level)
			{	

				FindEmptySpecificBlockProbability(level, i);
		
			}

		}
	}
//------------------------------------------------------------------

	public void OnGUI()
	{
		// Each button runs its whole batch inside this OnGUI call, so the frame waits until every
		// file is done.
		if (GUILayout.Button("Chg Lavacake_indexchg_Level Data "))
		{
			Convertor();
		}
		if (GUILayout.Button("Finder_index_Level Data "))
		{
			Finder_IndexNum();
		}
		if (GUILayout.Button("Finder_HardProbability Data "))
		{
			Finder_EmptyHardProbability();
		}
		if (GUILayout.Button("Finder_specificBlockGen Data"))
		{
			Finder_EmptySpecificBlockGen();
		}
		
	}

	void Update () {
	}

   	public void LevelFileLoad(int FileMaxCnt, string FilesPath)
	{
	}









	///<summary>
	///포멧 수정 (Json 파일에 \n,\t 값 제거)
	///</summary>
	private string FixedDataFormatUpdate(Data.Level lv)
	{
		// Produces the same output as CustomSerialize.FixedDataFormatUpdate, so both tools write
		// levels in one form.
		string jsonData =  JsonWriter.Serialize(lv);

		jsonData = jsonData.Replace("\\n",string.Empty);
		jsonData = jsonData.Replace("\\t",string.Empty);
		return jsonData;
	}
			

}
