/*
 * Loads the game's meta tables from text and hands each row to a table-specific loader that builds
 * a model and forwards it to GameController or GamePlayController. The text comes from a
 * downloaded, encrypted cache file when one exists, otherwise from the bundled Resources asset
 * "Files/metaData". LoadDataUsingCSV splits it into tables and reports success only when every one
 * of the five known tables delivered rows. On failure a downloaded file is deleted and false
 * returned, while a failing bundled file rethrows. unitTesting stops rows being forwarded and
 * skips the delete-or-rethrow step.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class MetaLoader
{
	private static bool unitTesting = false;
	/// <summary>
	/// Maps the first field of a table header to its row loader; the entry count is the number of
	/// tables LoadDataUsingCSV must see.
	/// </summary>
	private static Dictionary<string, Action<string[]>> AllMetaTables = new Dictionary<string, Action<string[]>>()
	{
		{"[GEM UPGRADES]", LoadGemsUpgradesData},
		{"[DEPTH UPGRADES]", LoadDepthUpgradesData},
		{"[OFFLINE EARNING UPGRADES]", LoadOfflineEarningUpgradesData},
		{"[GEMS DATA]", LoadGemsData},
		{"[REGIONS DATA]", LoadRegionsData}
	};

	public static bool LoadData(bool unitTest = false)
	{
		// Kept static so the row loaders, reached only through AllMetaTables, can read it.
		unitTesting = unitTest;

		string data = null;
		TextAsset meta = null;
		StreamReader reader = null;

		string downloadPath = GetPathForDownloadMeta();

		if(File.Exists(downloadPath))
		{
			reader = File.OpenText(downloadPath);
			data = reader.ReadToEnd();
			// Closed at once, so no failure path below leaves the file open or blocks its deletion.
			reader.Close();
			
			try
			{
				// If decryption throws, the downloaded text is dropped and the bundled asset is
				// read instead, and the cleanup below still runs on that text.
				data = ConfigurationLibrary.CryptoString.Decrypt(data);	
			}
			catch (Exception)
			{
				data = null;
				meta = Resources.Load("Files/metaData") as TextAsset;
				data = meta.text;
				Debug.Log("Loading data from resources meta file");
			}

			// Literal backslash sequences become real newlines and double quotes are removed, so
			// rows split cleanly on line breaks and commas.
			data = data.Replace( @"\n\r", "\n" );
			data = data.Replace( @"\r\n", "\n" );
			data = data.Replace( @"\n" , "\n" );
			data = data.Replace("\"", string.Empty);
		}
		else
		{
			meta = Resources.Load("Files/metaData") as TextAsset;
			data = meta.text;
			Debug.Log("Loading data from resources meta file");
		}

		// Null or empty text fails without throwing or deleting anything.
		if(string.IsNullOrEmpty(data))
		{
			Debug.Log("metaData data not found");
			return false;
		}

		try
		{
			if (!LoadDataUsingCSV(data))
			{
				// A false result becomes an exception so it shares the catch path with parse
				// errors, such as a row too short for its loader's indices.
				throw new Exception("Invalid or incomplete file");
			}
		}
		catch (Exception e)
		{
			if(!unitTesting)
			{
	            // A bad download is deleted so the next launch falls back to the bundled file; a
	            // bad bundled file has no fallback, so the error propagates.
	            if (File.Exists(downloadPath))
	            {
	            	File.Delete(downloadPath);
	            }
				else
	            {
	                throw e;
	            }
			}

            return false;
        }

        if (meta != null)
        {
			Resources.UnloadAsset(meta);
        }

		if(reader != null)
		{
			reader.Close();
		}

		return true;
	}

	private static bool LoadDataUsingCSV(string data)
	{
		int iTableCount = 0;
		string sLastReaderTable = string.Empty;

		StringReader stringReader = new StringReader(data);
		
		if (stringReader == null)
		{
			Debug.Log("metaData data not readable");
			return false;
		}

		string sTableName;

		// Each table is a header line whose first comma field names it, a column-name line that is
		// skipped, data rows, and a line starting with "[END]". Rows under names not in
		// AllMetaTables are read and discarded.
		while ((sTableName = stringReader.ReadLine()) != null)
		{
			var tableType = sTableName.Split(new char[] { ',' });
			var sTableType = tableType[0];

			var bSkipColumnLine = false;
			
			string sLine;

			while ((sLine = stringReader.ReadLine()) != null)
			{
				var tableLine = sLine.Split(new char[] { ',' });
				if (tableLine[0] == "[END]")
				{
					break;
				}

				if (!bSkipColumnLine)
				{
					bSkipColumnLine = true;
				}
				else if (AllMetaTables.ContainsKey(sTableType))
				{
					// A table is counted when its first data row arrives, so one with only a
					// column line adds nothing; five known tables with at least one row each give
					// 5 and success.
					if (!string.Equals(sLastReaderTable, sTableType))
					{
						sLastReaderTable = sTableType;
						++iTableCount;
					}

					AllMetaTables[sTableType](tableLine);
				}
			}
		}

		stringReader.Close();

		return (iTableCount == AllMetaTables.Count);
	}

	public static string GetPathForDownloadMeta()
	{
		var sMetaName = "metaData.txt";
		var folder = Application.temporaryCachePath;
		// Uses the persistent data folder when the cache path is empty; the file is named
		// metaData.txt in either folder.
		if (folder.Equals(string.Empty))
		{
			folder = Application.persistentDataPath;
		}
		return folder + "/" + sMetaName;
	}

	public static void LoadGemsData(string[] elements)
	{
		GemModel gemModelData  = new GemModel(); 
		// Columns: id, value, minimum depth, maximum depth, title.
		gemModelData.gemId 	   = Utility.ToInt(elements[0]);  
		gemModelData.value 	   = Utility.ToDouble(elements[1]);  
		gemModelData.minDepth  = Utility.ToInt(elements[2]);
		gemModelData.maxDepth  = Utility.ToInt(elements[3]);
		gemModelData.title 	   = elements[4];  

		if(!unitTesting)
		{
			GameController.Instance.AddGemData(gemModelData);
		}
	}

	public static void LoadGemsUpgradesData(string[] elements)
	{
		GemCollectionUpgradeModel gemCollectionUpgradeModelData = new GemCollectionUpgradeModel();
		// Column 0 is the cost and column 1 the gem count.
		gemCollectionUpgradeModelData.upgradeCost = Utility.ToDouble(elements[0]);
		gemCollectionUpgradeModelData.gemCount = Utility.ToInt(elements[1]);

		if(!unitTesting)
		{
			GameController.Instance.AddGemUpgradeCollectionData(gemCollectionUpgradeModelData);
		}
	}

	public static void LoadDepthUpgradesData(string[] elements)
	{
		DepthUpgradeModel depthUpgradeModelData = new DepthUpgradeModel();
		// Rows are appended in file order, which DepthController treats as upgrade order, with row
		// 0 as the starting level.
		depthUpgradeModelData.upgradeCost = Utility.ToDouble(elements[0]);
		depthUpgradeModelData.distance = Utility.ToInt(elements[1]);

		if(!unitTesting)
		{
			GameController.Instance.AddDepthUpgradeData(depthUpgradeModelData);
		}
	}

	public static void LoadOfflineEarningUpgradesData(string[] elements)
	{
		OfflineEarningUpgradeModel offlineEarningUpgradeModelData = new OfflineEarningUpgradeModel();
		offlineEarningUpgradeModelData.upgradeCost = Utility.ToDouble(elements[0]);
		// Column 1 is read as an int into offlineEarning.
		offlineEarningUpgradeModelData.offlineEarning = Utility.ToInt(elements[1]);

		if(!unitTesting)
		{
			GameController.Instance.AddOfflineEarningData(offlineEarningUpgradeModelData);
		}
	}

	public static void LoadRegionsData(string[] elements)
	{
		RegionsModel regionsModelData  = new RegionsModel(); 
		regionsModelData.regionId 	   = Utility.ToInt(elements[0]);  
		regionsModelData.depth 	       = Utility.ToInt(elements[1]);  
		// Column 2 is an HTML colour string that is parsed straight into bgColor.
		ColorUtility.TryParseHtmlString(elements[2], out regionsModelData.bgColor);		
		regionsModelData.onBoardingDepth  = Utility.ToInt (elements[3]);

		if(!unitTesting)
		{
			GamePlayController.Instance.AddRegionData(regionsModelData);
		}
	}
}
