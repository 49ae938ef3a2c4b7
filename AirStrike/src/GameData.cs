/*
 * Saves and loads the user's data and the battle data as XmlSerializer text in .dat files under
 * FXUtils.getDataPath(). The text is passed through FXUtils.Encrypt on write and FXUtils.Decrypt
 * on read. ReadUserData and CreateUserData call each other. Reading with no file creates defaults,
 * and creating from a plain UserData.xml reads it, rewrites it as UserData.dat and deletes the
 * .xml. A file that will not parse is deleted and recreated. The generic CreateData, ReadData and
 * WriteData do the same save and load for any named object.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;


// 存储用户数据
public class GameData
{

    public static GameData Instance { get; } = new GameData();

    private const bool isEncrypted = true; // 是否加密

    // byte[] to string
    private string UTF8ByteArrayToString(byte[] characters)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        string constructedString = encoding.GetString(characters);
        return (constructedString);
    }
    // string to byte[] 
    private byte[] StringToUTF8ByteArray(string pXmlString)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }

    // serializes an object, such as UserData, to XML text
    private string SerializeObject(object pObject)
    {
        string serializedObject = null;
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(pObject.GetType());
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        serializedObject = UTF8ByteArrayToString(memoryStream.ToArray());
        return serializedObject;
    }

    // deserializes XML text to an object of the given type
    // it can be used for all objects
    private object DeserializeObject(string pXmlizedString, System.Type type)
    {
        XmlSerializer xs = new XmlSerializer(type);
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        object myObject = null;
        try
        {
            myObject = xs.Deserialize(memoryStream);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return myObject;
    }

    public void CreateUserData() 
    {
        string xml_path = FXUtils.getDataPath()+"/UserData.xml" ;
        string dat_path = FXUtils.getDataPath() + "/UserData.dat" ;
        FileInfo dat_info = new FileInfo(dat_path);
        FileInfo xml_info = new FileInfo(xml_path);


        // already exists 
        if(dat_info.Exists) {
            return ;
        }
        else if(!dat_info.Exists && xml_info.Exists) {
            ReadUserData();
            WriteUserData();
            File.Delete(xml_path);
            return ;
        } 
        
        // new one to init 
        InitUserData();

        // Create the file creating or re-opening a file that is truncated for user store
        StreamWriter userdata_sw = new StreamWriter(dat_path, false);
        string userdata = SerializeObject(UserData.Instance) ;
        if(userdata.Length > 0) {
            userdata_sw.Write(FXUtils.Encrypt(userdata));
        }
        userdata_sw.Close();
    }

    //======================API==File================
    // 写入用户数据,使用XML形式写入
    public void WriteUserData()
    {
        string dat_path = FXUtils.getDataPath() + "/UserData.dat" ;
        // Passing false truncates, so each save replaces the whole file with the current
        // UserData.Instance.
        StreamWriter userdata_sw  = new StreamWriter(dat_path, false);
        string userdata = SerializeObject(UserData.Instance) ;
        if(userdata.Length > 0) {
            userdata_sw.Write(FXUtils.Encrypt(userdata));
        }
        userdata_sw.Close();
    }


    // 读取用户数据
    // delete the data while an exception is thrown
    // 用反序列方式来获取xml对象数据
    public void ReadUserData()
    {
        FileStream fs;

        string xml_path = FXUtils.getDataPath() + "/UserData.xml";
        string dat_path = FXUtils.getDataPath() + "/UserData.dat";
        FileInfo dat_info = new FileInfo(dat_path);
        FileInfo xml_info = new FileInfo(xml_path);

        // The .dat is read whenever it exists, and the .xml only when no .dat exists. With
        // neither, CreateUserData makes a new one.
        if(!dat_info.Exists && xml_info.Exists)
        {
            fs = new FileStream(xml_path, FileMode.Open , FileAccess.Read);
        }
        else if(dat_info.Exists)
        {
            fs = new FileStream(dat_path, FileMode.Open , FileAccess.Read);
        }
        else
        {
            // re-create the file
            CreateUserData();
            return ;
        }
        
        // The file is read fully and closed before parsing, so the catch below is free to delete
        // it.
        StreamReader sr = new StreamReader(fs);
        string userdata = sr.ReadToEnd() ; 
        sr.Close();
        fs.Close();          
        try
        {
                if(!dat_info.Exists && xml_info.Exists)
                {
                    UserData.Instance = (UserData)DeserializeObject(userdata, typeof(UserData));
                }
                else
                {
                    // A .dat holds encrypted text and is decrypted first, while the plain .xml is
                    // parsed directly; either way the parsed object replaces UserData.Instance.
                    UserData.Instance = (UserData) DeserializeObject(FXUtils.Decrypt(userdata), typeof(UserData));
                }  
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("exception:"+e.Message);  
 
            // The file that fails to parse is deleted and replaced with default user data, so
            // the stored values are lost.
            File.Delete(dat_info.Exists ? dat_path : xml_path);
            // With the broken file gone, CreateUserData reads the other file if one remains, or
            // else saves fresh defaults.
            CreateUserData();
        }
    }

    public void InitUserData()
    {
        // Adds the starting fuel tank, fills fuel to that tank's max, adds the starting coins and
        // names the pilot "CODE" plus a timestamp-based number. Nothing here resets
        // UserData.Instance first.
        ItemInfo ii_fuel_tank = ItemConfig.Instance.GetItem(GameConfig.Instance.init_fuel_tank_item_id)  ;  
        UserData.Instance.AddItem (GameConfig.Instance.init_fuel_tank_item_id , 1) ;
        UserData.Instance.setUserFuel(ii_fuel_tank.max);
        UserData.Instance.AddCoin(GameConfig.Instance.InitCoins);
        UserData.Instance.setPilotName("CODE" + FXUtils.GetTimeStampUtcNowFrom("10/01/2014 00:00:00")); // generate a rename from 
    }


    //===========================
    // if exist , won't create new 
    public void CreateData<T>(string data_name , T obj)
    {
        // Does nothing for a null or empty name or when the file already exists, so it never
        // overwrites saved data.
        if(data_name != null && data_name.Length > 0)
        {
            string data_path =  FXUtils.getDataPath()+"/"+data_name+".dat" ;
            FileInfo dat_info = new FileInfo(data_path);
            if(dat_info.Exists) {
                return ;
            }
            StreamWriter data_sw = new StreamWriter(data_path , false);
            string data = SerializeObject(obj) ;

            // battle record might null , since no battle at the test mode
            if(data.Length > 0 )
            {
                data_sw.Write(FXUtils.Encrypt(data) );
            }
            data_sw.Close();
        }
    }

    public T ReadData<T>(string data_name , T obj)
    {
        string data_path = FXUtils.getDataPath() + "/" + data_name + ".dat" ;
        // A missing file makes the FileStream throw. A decrypt or parse failure is only logged and
        // returns obj unchanged. obj must be non-null, since its runtime type chooses what to
        // deserialize.
        FileStream fs = new FileStream(data_path , System.IO.FileMode.Open , FileAccess.Read);
        StreamReader sr = new StreamReader(fs);
        string data = sr.ReadToEnd() ;
        try {
            obj = (T) DeserializeObject(FXUtils.Decrypt(data) , obj.GetType());
        }
        catch(Exception e)
        {
            UnityEngine.Debug.Log("exception:"+e.Message);
        }
        sr.Close();
        fs.Close();
        return obj;
    }

    public void WriteData<T>(string data_name , T obj)
    {
        string data_path = FXUtils.getDataPath()+"/"+data_name+".dat";
        // Overwrites the named file every time, unlike CreateData.
        StreamWriter sw = new StreamWriter(data_path , false);
        string data = SerializeObject(obj);
        if(data.Length > 0) {
            sw.Write(FXUtils.Encrypt(data));
        }
        sw.Close();
    }



    public void CreateBattleData()
    {
        CreateData<BattleData>("BattleData" ,BattleData.Instance);
    }

    public void ReadBattleData()
    {
        // This assignment relies on the public setter of BattleData.Instance.
        BattleData.Instance = ReadData<BattleData>("BattleData" ,BattleData.Instance);
    }

    public void WriteBattleData()
    {
        WriteData<BattleData>("BattleData" ,BattleData.Instance);
    }

}
