/*
 * Holds the player's persistent data as public fields that other code reads and changes directly:
 * item counts, tutorial and unlock flags, both games' weights, timestamps, total taps and the ads
 * flag. Awake loads them once from a JSON save file and fills in defaults for anything missing.
 * Save writes every field back under the same keys, so a key renamed in one method must be renamed
 * in the other.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;

public class SaveManager : MonoBehaviour
{
    public int _livesAmount;
    public int _candyAmount;
    public int _spinachAmount;
    public int _barAmount;

    public bool _tutorialGame01;
    public bool _unlockedGame02;
    public bool _tutorialGame02;

    public int _game01Weight;
    public int _game02Weight;

    public double _lastRefillTime;
    public double _lastGame01WeightTime;
    public double _lastBarTime;

    public int _totalTaps;

    public bool _adsRemoved;

    public string _savePath;
    public string _gameDataJson;

    private void Awake ()
    {
        // The object is kept across scene loads so the loaded values stay available to every
        // scene.
        DontDestroyOnLoad(this);
        _savePath=Application.persistentDataPath+"/GameData.json";
        _gameDataJson=ReadStringFromFile();
        JSONNode gameData=JSON.Parse(_gameDataJson);
        // When parsing yields null, every field gets the same defaults as a missing key: 30 lives,
        // weight 400 for both games, and the current time for the timestamps.
        if (gameData!=null)
        {
            // Each key falls back on its own, so a file lacking some keys keeps the values of the
            // others.
            _livesAmount=gameData["Lives"]!=null ? gameData["Lives"].AsInt : 30;
            _candyAmount=gameData["Candy"]!=null ? gameData["Candy"].AsInt : 0;
            _spinachAmount=gameData["Spinach"]!=null ? gameData["Spinach"].AsInt : 0;
            _barAmount=gameData["Bar"]!=null ? gameData["Bar"].AsInt : 0;

            _tutorialGame01=gameData["tut1done"].AsBool;
            _unlockedGame02=gameData["HulaUnlocked"].AsBool;
            _tutorialGame02=gameData["tut2done"].AsBool;

            _game01Weight=gameData["Weight"]!=null ? gameData["Weight"].AsInt : 400;
            _game02Weight=gameData["Weight2"]!=null ? gameData["Weight2"].AsInt : 400;

            _lastRefillTime=gameData["lastWUpdate"]!=null ?  gameData["lastWUpdate"].AsDouble : Utils.GetTime();
            _lastGame01WeightTime=gameData["lastMUpdate"]!=null ? gameData["lastMUpdate"].AsDouble : Utils.GetTime();
            _lastBarTime=gameData["BarTime"]!=null ? gameData["BarTime"].AsDouble : Utils.GetTime();

            _totalTaps=gameData["TotalTaps"]!=null ? gameData["TotalTaps"].AsInt : 0;
            _adsRemoved=gameData["AdsRemoved"]!=null ? gameData["AdsRemoved"].AsBool : false;
        }
        else
        {
            _livesAmount=30;
            _candyAmount=0;
            _spinachAmount=0;
            _barAmount=0;

            _tutorialGame01=false;
            _unlockedGame02=false;
            _tutorialGame02=false;

            _game01Weight=400;
            _game02Weight=400;

            _lastRefillTime=Utils.GetTime();
            _lastGame01WeightTime=Utils.GetTime();
            _lastBarTime=Utils.GetTime();

            _totalTaps=0;
            _adsRemoved=false;
        }
    }
    /// <summary>
    /// Returns only the first line of the save file. If no file exists at the persistent path, it
    /// looks for the same file name under app_data in the Android app's data directory, and returns
    /// an empty string when neither exists.
    /// </summary>
    private string ReadStringFromFile()
    {
        if (File.Exists(_savePath))
        {
            FileStream f=new FileStream(_savePath,FileMode.Open,FileAccess.Read);
            StreamReader sr=new StreamReader(f);
            string result=sr.ReadLine();
            sr.Close();
            f.Close();
            return result;
        }
        else
        {
            AndroidJavaClass unityPlayer=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject appInfo=activity.Call<AndroidJavaObject>("getApplicationInfo");
            string packageDataDir=appInfo.Get<string>("dataDir");	
            string filename=packageDataDir+"/app_data"+"/GameData.json";
            if (File.Exists(filename))
            {
                FileStream f=new FileStream(filename,FileMode.Open,FileAccess.Read);
                StreamReader sr=new StreamReader(f);
                string result=sr.ReadLine();
                sr.Close();
                f.Close();
                return result;
            }
            else
            {
                return string.Empty;
            }
        }
    }
    /// <summary>
    /// Unlocks the second game once the first game's weight is 375 or less; the flag is never
    /// cleared here, so later weight gain does not lock it again.
    /// </summary>
    public void CheckUnlock()
    {
        if (!_unlockedGame02 && _game01Weight<=375)
        {
            _unlockedGame02=true;
        }
    }
    /// <summary>
    /// Builds a new JSON object from all fields and overwrites the whole file at _savePath; nothing
    /// reaches disk until this is called.
    /// </summary>
    public void Save ()
    {
        JSONClass gameData=new JSONClass();
        gameData["Lives"].AsInt=_livesAmount;
        gameData["Candy"].AsInt=_candyAmount;
        gameData["Spinach"].AsInt=_spinachAmount;
        gameData["Bar"].AsInt=_barAmount;

        gameData["Weight"].AsInt=_game01Weight;
        gameData["Weight2"].AsInt=_game02Weight;

        gameData["HulaUnlocked"].AsBool=_unlockedGame02;
        gameData["tut1done"].AsBool=_tutorialGame01;
        gameData["tut2done"].AsBool=_tutorialGame02;

        gameData["lastWUpdate"].AsDouble=_lastRefillTime;
        gameData["lastMUpdate"].AsDouble=_lastGame01WeightTime;
        gameData["BarTime"].AsDouble=_lastBarTime;

        gameData["TotalTaps"].AsInt=_totalTaps;
        gameData["AdsRemoved"].AsBool=_adsRemoved;

        File.WriteAllText(_savePath, gameData.ToString());
    }
}
